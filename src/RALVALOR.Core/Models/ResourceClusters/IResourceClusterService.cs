namespace RALVALOR.Core.Models.ResourceClusters
{
    public interface IResourceClusterService
    {
    }
}
