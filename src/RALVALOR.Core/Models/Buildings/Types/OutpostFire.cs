/*
 * The fire of an outpost camp, a FireBuilding whose type is fixed to OutpostFire and which adds
 * nothing of its own.
 */
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The fire of an outpost camp.
    /// </summary>
    public class OutpostFire : FireBuilding
    {
        /// <summary>
        /// The light definition, account and deductions are passed to FireBuilding as they come.
        /// </summary>
        public OutpostFire(Position center, QuadrantId quadrantId, ITileWater water, FireLightDefinition lightDefinition,
            IResourceStorage account, IResourceDeductionOverTimeService deductions)
            : base(BuildingType.OutpostFire, center, quadrantId, water, lightDefinition, account, deductions)
        {
        }
    }
}
