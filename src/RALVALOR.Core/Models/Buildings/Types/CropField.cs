using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// A field where crops grow until they are harvested.
    /// </summary>
    public class CropField : Building, IDestroyableBuilding, IHasDescriptionBuilding
    {
        public CropField(Position center, QuadrantId quadrantId, ITileWater water, IHarvestableResources crops)
            : base(BuildingType.CropField, center, quadrantId, water)
        {
            Crops = crops;
        }

        public IHarvestableResources Crops { get; }
    }
}
