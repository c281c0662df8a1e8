/*
 * A granary building with its type fixed and no behaviour beyond what OtherBuilding and Building
 * give it.
 */
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    public class Granary : OtherBuilding
    {
        public Granary(Position center, QuadrantId quadrantId, ITileWater water)
            : base(BuildingType.Granary, center, quadrantId, water)
        {
        }
    }
}
