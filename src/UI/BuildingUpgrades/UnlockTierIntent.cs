/*
 * Carries out a tier unlock. A tier that can be unlocked is unlocked and its unlock costs are
 * taken from the central resource account, while a refused tier only logs a warning.
 */
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Util.Logging;
using Zenject;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class UnlockTierIntent
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(UnlockTierIntent));

        private readonly IResourceAccountService _resourceAccountService;

        [Inject]
        public UnlockTierIntent(IResourceAccountService resourceAccountService)
        {
            _resourceAccountService = resourceAccountService;
        }

        public void Execute(ITier tier)
        {
            // The tier view model checks this condition before calling, so this branch only
            // catches calls that skip that check.
            if (!tier.CanBeUnlocked)
            {
                Logger.LogWarning($"{tier.Id} can not be unlocked, even though it should be. This should never happen.");
                return;
            }

            tier.Unlock();
            _resourceAccountService.Center.Remove(tier.CostsToUnlock);
        }
    }
}
