namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    public class SpiritualUpgradesTree
    {
    }
}
