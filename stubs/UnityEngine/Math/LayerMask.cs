// Stand-in for Unity (UnityEngine.LayerMask): a plain value type, see README.md. There is no project
// TagManager here, so only Unity's built-in layers have names; other names answer -1, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> BuiltInLayers = new Dictionary<string, int>
        {
            ["Default"] = 0,
            ["TransparentFX"] = 1,
            ["Ignore Raycast"] = 2,
            ["Water"] = 4,
            ["UI"] = 5,
        };

        public static int NameToLayer(string layerName) =>
            layerName != null && BuiltInLayers.TryGetValue(layerName, out int layer) ? layer : -1;
    }
}
