namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    /// <summary>
    /// A tier of the building upgrades and what unlocking it costs.
    /// </summary>
    public interface ITierDefinition
    {
    }
}
