using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// A fire of the tribe: it lights its surroundings with the wood of its quadrant; the global fire control
    /// switches all of them.
    /// </summary>
    public abstract class FireBuilding : Building, IActivatableBuilding, ITickingBuilding, IHasLightEmitting
    {
        protected FireBuilding(BuildingType type, Position center, QuadrantId quadrantId, ITileWater water,
            FireLightDefinition lightDefinition, IResourceStorage account, IResourceDeductionOverTimeService deductions)
            : base(type, center, quadrantId, water)
        {
            Light = new FireLight(lightDefinition, Activatable, account, deductions, quadrantId);
        }

        public FireLight Light { get; }

        /// <summary>
        /// The fire's reach: as far as its light goes.
        /// </summary>
        public override int AreaRadius => Light.OuterRadius;

        ILightEmitting IHasLightEmitting.Light => Light;

        public virtual void Tick(IResourceStorage account)
        {
            Light.Tick();
        }
    }
}
