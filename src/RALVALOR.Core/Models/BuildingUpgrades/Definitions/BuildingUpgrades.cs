namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    public class BuildingUpgrades
    {
    }
}
