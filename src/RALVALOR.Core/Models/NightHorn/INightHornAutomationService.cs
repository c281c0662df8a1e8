namespace RALVALOR.Core.Models.NightHorn
{
    public interface INightHornAutomationService
    {
    }
}
