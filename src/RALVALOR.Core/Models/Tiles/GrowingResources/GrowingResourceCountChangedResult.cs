namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    public class GrowingResourceCountChangedResult
    {
    }
}
