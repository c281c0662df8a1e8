using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The central fire of the tribe, where the night horn is set and the eclipse ritual is held.
    /// </summary>
    public class TheFire : FireBuilding, IHasNightHornAutomationControlBuilding, ITickingBuilding
    {
        public TheFire(Position center, QuadrantId quadrantId, ITileWater water, EclipseRitual eclipseRitual)
            : base(BuildingType.TheFire, center, quadrantId, water)
        {
            EclipseRitual = eclipseRitual;
        }

        public EclipseRitual EclipseRitual { get; }

        public void Tick(IResourceStorage account)
        {
            EclipseRitual.Tick();
        }
    }
}
