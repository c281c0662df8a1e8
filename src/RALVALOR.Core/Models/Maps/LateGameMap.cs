/*
 * A hand-laid map built from the configuration's late-game layout.
 */
using RALVALOR.Core.Maps;

namespace RALVALOR.Core.Models.Maps
{
    public class LateGameMap : LayoutMap
    {
        public LateGameMap(MapConfiguration configuration) : base(configuration.LateGame)
        {
        }
    }
}
