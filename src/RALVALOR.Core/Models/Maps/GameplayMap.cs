/*
 * Layout map built from the configuration's Gameplay layout.
 */
using RALVALOR.Core.Maps;

namespace RALVALOR.Core.Models.Maps
{
    public class GameplayMap : LayoutMap
    {
        public GameplayMap(MapConfiguration configuration) : base(configuration.Gameplay)
        {
        }
    }
}
