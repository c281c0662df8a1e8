namespace RALVALOR.Core.Models.ResourceStorages
{
    public class ResourceCounter
    {
    }
}
