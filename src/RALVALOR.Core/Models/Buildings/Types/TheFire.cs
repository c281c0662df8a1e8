using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The central fire of the tribe, where the night horn is set and the eclipse ritual is held.
    /// </summary>
    public class TheFire : FireBuilding, IHasNightHornAutomationControlBuilding
    {
        public TheFire(Position center, QuadrantId quadrantId, ITileWater water, FireLightDefinition lightDefinition,
            IResourceStorage account, IResourceDeductionOverTimeService deductions, EclipseRitual eclipseRitual)
            : base(BuildingType.TheFire, center, quadrantId, water, lightDefinition, account, deductions)
        {
            EclipseRitual = eclipseRitual;
        }

        public EclipseRitual EclipseRitual { get; }

        public override void Tick(IResourceStorage account)
        {
            base.Tick(account);
            EclipseRitual.Tick();
        }
    }
}
