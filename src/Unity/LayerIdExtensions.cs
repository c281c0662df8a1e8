/*
 * Finds Unity's layer index by the LayerId member's name; an unknown name gives -1.
 */
using UnityEngine;

namespace RALVALOR.Game.Unity {
    public static class LayerIdExtensions {
        public static int ToId(this LayerId layerId) => LayerMask.NameToLayer(layerId.ToString());
    }
}
