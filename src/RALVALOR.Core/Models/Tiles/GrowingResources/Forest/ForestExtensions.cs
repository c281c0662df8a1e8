namespace RALVALOR.Core.Models.Tiles.GrowingResources.Forest
{
    public static class ForestExtensions
    {
    }
}
