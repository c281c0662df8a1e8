namespace RALVALOR.Core.Models.ResourceClusters
{
    public class ResourceCluster
    {
    }
}
