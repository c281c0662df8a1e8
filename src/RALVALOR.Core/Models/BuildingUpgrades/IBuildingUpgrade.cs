namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public interface IBuildingUpgrade
    {
    }
}
