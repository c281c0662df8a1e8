/*
 * Lists why something disappeared; Unknown is the default value.
 */
namespace RALVALOR.Core.Models.ResourceStorages
{
    public enum DisappearingReason
    {
        Unknown,
        RemovedFromTribe,
        ToleranceChange,
        SentAway,
    }
}
