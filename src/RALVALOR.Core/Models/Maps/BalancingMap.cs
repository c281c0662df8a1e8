/*
 * Layout map built from the configuration's Balancing layout.
 */
using RALVALOR.Core.Maps;

namespace RALVALOR.Core.Models.Maps
{
    public class BalancingMap : LayoutMap
    {
        public BalancingMap(MapConfiguration configuration) : base(configuration.Balancing)
        {
        }
    }
}
