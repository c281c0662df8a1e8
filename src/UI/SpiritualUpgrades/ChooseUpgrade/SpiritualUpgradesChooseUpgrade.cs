/*
 * Upgrade choices numbered from 1, so First is 1 and Sixth is 6.
 */
namespace RALVALOR.Game.UI.SpiritualUpgrades.ChooseUpgrade {
    public enum SpiritualUpgradesChooseUpgrade {
        First = 1,
        Second,
        Third,
        Fourth,
        Fifth,
        Sixth
    }
}
