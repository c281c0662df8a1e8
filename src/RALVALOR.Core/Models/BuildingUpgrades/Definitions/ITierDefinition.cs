namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    public interface ITierDefinition
    {
    }
}
