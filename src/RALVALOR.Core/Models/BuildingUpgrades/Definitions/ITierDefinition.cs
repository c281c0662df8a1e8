using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiers;

namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    /// <summary>
    /// A tier of the building upgrades and what unlocking it costs.
    /// </summary>
    public interface ITierDefinition
    {
        TierId Id { get; }

        Resources CostsToUnlock { get; }
    }
}
