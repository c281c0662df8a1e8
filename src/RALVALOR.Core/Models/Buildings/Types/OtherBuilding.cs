using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// A building of a type without rules of its own.
    /// </summary>
    public class OtherBuilding : Building, IDestroyableBuilding, IHasDescriptionBuilding
    {
        public OtherBuilding(BuildingType type, Position center, QuadrantId quadrantId, ITileWater water)
            : base(type, center, quadrantId, water)
        {
        }
    }
}
