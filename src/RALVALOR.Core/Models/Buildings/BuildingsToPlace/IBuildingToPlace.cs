namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    public interface IBuildingToPlace
    {
    }
}
