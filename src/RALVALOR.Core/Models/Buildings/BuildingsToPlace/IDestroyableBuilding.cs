namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    /// <summary>
    /// A building the player may tear down (and get part of its costs back).
    /// </summary>
    public interface IDestroyableBuilding : IBuilding
    {
        /// <summary>
        /// Implementing the interface alone does not allow tearing down. This says whether it may
        /// happen.
        /// </summary>
        bool CanBeDestroyed { get; }
    }
}
