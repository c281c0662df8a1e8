namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public class Building
    {
    }
}
