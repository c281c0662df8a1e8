namespace RALVALOR.Core.Models.EclipseRituals
{
    /// <summary>
    /// The state of the eclipse ritual at the fire; Waiting and Active are other names of Ready and Ongoing.
    /// </summary>
    public enum EclipseRitualStatus
    {
        Ready,
        Ongoing,
        Cooldown,
        CanNotBeStartedNoInfluence,
        CanNotBeStartedNoCapacity,
        Waiting = Ready,
        Active = Ongoing
    }
}
