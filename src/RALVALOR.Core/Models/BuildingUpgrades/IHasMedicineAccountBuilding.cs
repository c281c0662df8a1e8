using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    /// <summary>
    /// A building that turns the herbs delivered from the farms into medicine for its quadrant.
    /// </summary>
    public interface IHasMedicineAccountBuilding : IBuilding
    {
        /// <summary>
        /// Calendula makes yellow medicine, echinacea red and burdock green.
        /// </summary>
        void DeliverFromFarm(ResourceType herb, float amount);
    }
}
