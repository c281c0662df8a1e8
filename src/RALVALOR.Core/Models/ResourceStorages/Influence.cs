namespace RALVALOR.Core.Models.ResourceStorages
{
    public static class Influence
    {
    }
}
