using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// A fire of the tribe: the global fire control switches all of them.
    /// </summary>
    public abstract class FireBuilding : Building, IActivatableBuilding
    {
        protected FireBuilding(BuildingType type, Position center, QuadrantId quadrantId, ITileWater water)
            : base(type, center, quadrantId, water)
        {
        }
    }
}
