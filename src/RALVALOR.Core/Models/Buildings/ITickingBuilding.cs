using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// A building that does something each tick, with the account of its quadrant.
    /// </summary>
    public interface ITickingBuilding : IBuilding
    {
        /// <summary>
        /// The building gets its quadrant's account each tick rather than holding one itself.
        /// </summary>
        void Tick(IResourceStorage account);
    }
}
