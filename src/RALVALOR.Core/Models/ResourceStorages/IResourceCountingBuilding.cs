namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// A building that works through a limited stock of a resource.
    /// </summary>
    public interface IResourceCountingBuilding
    {
        ResourceType ResourceType { get; }

        /// <summary>
        /// The stock the building works through, of ResourceType.
        /// </summary>
        ResourceCounter ResourceCounter { get; }
    }
}
