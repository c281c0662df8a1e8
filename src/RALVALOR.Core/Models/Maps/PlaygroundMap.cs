/*
 * A hand-laid map built from the configuration's playground layout.
 */
using RALVALOR.Core.Maps;

namespace RALVALOR.Core.Models.Maps
{
    public class PlaygroundMap : LayoutMap
    {
        public PlaygroundMap(MapConfiguration configuration) : base(configuration.Playground)
        {
        }
    }
}
