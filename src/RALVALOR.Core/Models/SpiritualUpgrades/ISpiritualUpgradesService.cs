namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    public interface ISpiritualUpgradesService
    {
    }
}
