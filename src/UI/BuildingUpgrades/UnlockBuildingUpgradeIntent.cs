/*
 * Carries out a building upgrade purchase. When the upgrade can be unlocked, it is unlocked and
 * its costs are removed from the central resource account; otherwise only a warning is logged and
 * nothing changes.
 */
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util.Logging;
using Zenject;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class UnlockBuildingUpgradeIntent
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(UnlockBuildingUpgradeIntent));

        private readonly IResourceAccountService _resourceAccountService;

        [Inject]
        public UnlockBuildingUpgradeIntent(IResourceAccountService resourceAccountService)
        {
            _resourceAccountService = resourceAccountService;
        }

        public void Execute(IBuildingUpgrade node)
        {
            if (!node.CanBeUnlocked)
            {
                Logger.LogWarning($"{node.Definition.Type} can not be unlocked, even though it should be. This should never happen.");
                return;
            }
            
            // The costs are deducted only after the guard has passed, so a refused unlock costs
            // nothing.
            node.Unlock(false);
            _resourceAccountService.Center.Remove(node.Costs);
        }
    }
}
