/*
 * Binds the shared choose-upgrade window logic to the red path's UI element and to the Red upgrade
 * tree type.
 */
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.UI;

namespace RALVALOR.Game.UI.SpiritualUpgrades.ChooseUpgrade
{
    public class RedSpiritualUpgradesChooseUpgradeController : SpiritualUpgradesChooseUpgradeController
    {
        public RedSpiritualUpgradesChooseUpgradeController() : base(
            UIElementId.ChooseSpiritualUpgradeRedPath,
            SpiritualUpgradeTreeType.Red)
        {
        }
    }
}
