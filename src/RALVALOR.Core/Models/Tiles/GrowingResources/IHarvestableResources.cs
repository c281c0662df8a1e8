namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    public interface IHarvestableResources
    {
    }
}
