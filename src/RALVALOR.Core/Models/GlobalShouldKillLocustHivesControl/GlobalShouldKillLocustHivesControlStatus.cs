/*
 * Whether buildings are told to destroy locust hives.
 */
namespace RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl
{
    public enum GlobalShouldKillLocustHivesControlStatus
    {
        Enable,
        Disable
    }
}
