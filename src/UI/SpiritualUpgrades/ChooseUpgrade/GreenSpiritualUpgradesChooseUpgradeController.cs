/*
 * Binds the shared choose-upgrade window logic to the green path's UI element and to the Orange
 * upgrade tree type.
 */
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.UI;

namespace RALVALOR.Game.UI.SpiritualUpgrades.ChooseUpgrade
{
    public class GreenSpiritualUpgradesChooseUpgradeController : SpiritualUpgradesChooseUpgradeController
    {
        public GreenSpiritualUpgradesChooseUpgradeController() : base(
            UIElementId.ChooseSpiritualUpgradeGreenPath, 
            SpiritualUpgradeTreeType.Orange)
        {
        }
    }
}
