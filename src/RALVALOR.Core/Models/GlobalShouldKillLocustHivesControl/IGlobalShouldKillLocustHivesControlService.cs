namespace RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl
{
    public interface IGlobalShouldKillLocustHivesControlService
    {
    }
}
