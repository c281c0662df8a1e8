using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Rituals
{
    /// <summary>
    /// How long the steps of a ritual last, the medicine it uses and the spiritual points it gives.
    /// </summary>
    [Serializable]
    public class RitualDefinition
    {
        [SerializeField] private float medicineCosts;
        [SerializeField] private int attendeesRequestDurationInTicks;
        [SerializeField] private int durationInTicks;
        [SerializeField] private int endingStepDurationInTicks;
        [SerializeField] private int cooldownInTicks;
        [SerializeField] private int spiritualPoints;

        public float MedicineCosts => medicineCosts;

        public int AttendeesRequestDurationInTicks => attendeesRequestDurationInTicks;

        public int DurationInTicks => durationInTicks;

        public int EndingStepDurationInTicks => endingStepDurationInTicks;

        public int CooldownInTicks => cooldownInTicks;

        /// <summary>
        /// The points a held ritual gives the spiritual tree of each medicine it used.
        /// </summary>
        public int SpiritualPoints => spiritualPoints;
    }
}
