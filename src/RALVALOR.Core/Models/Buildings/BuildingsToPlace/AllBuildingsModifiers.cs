namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    public class AllBuildingsModifiers
    {
    }
}
