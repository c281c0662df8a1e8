namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public interface IBuildingFactory
    {
    }
}
