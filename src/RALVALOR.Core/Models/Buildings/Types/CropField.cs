/*
 * A field building whose crops grow at each tick. Tick ignores the account it is given. Crops
 * exposes the same collection for harvesting, so harvesting and growing share one state.
 */
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// A field where crops grow back until they are harvested.
    /// </summary>
    public class CropField : Building, IDestroyableBuilding, IHasDescriptionBuilding, ITickingBuilding
    {
        private readonly GrowingResources<Crop> _crops;

        public CropField(Position center, QuadrantId quadrantId, ITileWater water, GrowingResourceBalancing crops)
            : base(BuildingType.CropField, center, quadrantId, water)
        {
            // Each crop is created with the index the collection hands it.
            _crops = new GrowingResources<Crop>(crops, index => new Crop(index));
        }

        public IHarvestableResources Crops => _crops;

        public void Tick(IResourceStorage account)
        {
            _crops.Grow();
        }
    }
}
