using System;

namespace RALVALOR.Core.Models.Cohesion
{
    /// <summary>
    /// How well the tribe holds together: its threshold (a base, lowered by the tribe's fear and raised by each
    /// outpost quadrant its members live in) less the number of its members, from -100 to 100. Below 0 the tribe
    /// has outgrown its cohesion.
    /// </summary>
    public interface ICohesionService
    {
        float Cohesion { get; }

        int AgentCount { get; }

        float Threshold { get; }

        float ThresholdBaseValue { get; }

        float ThresholdFearComponent { get; }

        float ThresholdOutpostComponent { get; }

        CohesionModifiers Modifiers { get; }

        /// <summary>
        /// The cohesion now, then each new one.
        /// </summary>
        IObservable<float> OnCohesionChangedAsObservable();
    }
}
