/*
 * Passes the forest choose-upgrade UI element and the Forest upgrade tree type to the base
 * choose-upgrade controller.
 */
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.UI;

namespace RALVALOR.Game.UI.SpiritualUpgrades.ChooseUpgrade
{
    public class YellowSpiritualUpgradesChooseUpgradeController : SpiritualUpgradesChooseUpgradeController
    {
        public YellowSpiritualUpgradesChooseUpgradeController() : base(UIElementId.SpiritualUpgradesChooseUpgradeForest,
                SpiritualUpgradeTreeType.Forest)
        {
        }
    }
}
