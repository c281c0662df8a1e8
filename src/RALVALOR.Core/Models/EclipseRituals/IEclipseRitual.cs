using System;

namespace RALVALOR.Core.Models.EclipseRituals
{
    /// <summary>
    /// The ritual the tribe holds at the fire against an eclipse: it costs influence, goes on for a while and then
    /// cools down.
    /// </summary>
    public interface IEclipseRitual
    {
        EclipseRitualStatus Status { get; }

        bool CanStartRitual { get; }

        float CostsInInfluence { get; }

        float CooldownLeftInTicks { get; }

        /// <summary>
        /// This, now and after each change.
        /// </summary>
        IObservable<IEclipseRitual> OnChangedAsObservable();

        IObservable<EclipseRitualStatus> OnRitualStatusChangedAsObservable();
    }
}
