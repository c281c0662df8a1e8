using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// An excavation digs relics out of the ruins of its area, one round at a time, until its stock is used up.
    /// </summary>
    public class Excavation : ProductionBuilding, IResourceCountingBuilding
    {
        public Excavation(Position center, QuadrantId quadrantId, ITileWater water, BuildingDefinition definition,
            BuildingsModifiers modifiers, IProductionSource source)
            : base(BuildingType.Excavation, center, quadrantId, water, definition, modifiers, source, null)
        {
            ResourceCounter = new ResourceCounter(definition.Stock);
        }

        public ResourceType ResourceType => OutcomeResourceType;

        public ResourceCounter ResourceCounter { get; }

        protected override bool CanDeliver => ResourceCounter.Count > 0;

        protected override void Deliver(IResourceStorage account, float outcome)
        {
            base.Deliver(account, outcome);
            ResourceCounter.Count--;
        }
    }
}
