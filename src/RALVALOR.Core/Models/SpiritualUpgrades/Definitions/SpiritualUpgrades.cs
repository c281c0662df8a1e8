namespace RALVALOR.Core.Models.SpiritualUpgrades.Definitions
{
    public class SpiritualUpgrades
    {
    }
}
