using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Tiers;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Persistence;

namespace RALVALOR.Core.Models.Tiers
{
    /// <summary>
    /// The tiers of the building upgrades, each unlocked after the one before it.
    /// </summary>
    public class TierService : ITierService, IPersistentService
    {
        public TierService(IList<ITierDefinition> definitions, IResourceAccountService resourceAccountService)
        {
            Tier previous = null;
            foreach (GameTierBalancing definition in definitions.Cast<GameTierBalancing>())
            {
                previous = new Tier(definition, previous, resourceAccountService.Center);
                Tiers.Add(previous);
            }
        }

        public IList<ITier> Tiers { get; } = new List<ITier>();

        public void WriteTo(GameData gameData)
        {
            gameData.unlockedTiers = Tiers.Where(tier => tier.IsUnlocked).Select(tier => tier.Id).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            foreach (ITier tier in Tiers.Where(tier => gameData.unlockedTiers.Contains(tier.Id)))
            {
                tier.Unlock();
            }
        }
    }
}
