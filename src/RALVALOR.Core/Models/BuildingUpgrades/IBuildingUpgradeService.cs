namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public interface IBuildingUpgradeService
    {
    }
}
