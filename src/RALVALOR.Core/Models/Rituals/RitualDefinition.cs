using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Rituals
{
    /// <summary>
    /// How long the steps of a ritual last and the medicine it uses.
    /// </summary>
    [Serializable]
    public class RitualDefinition
    {
        [SerializeField] private float medicineCosts;
        [SerializeField] private int attendeesRequestDurationInTicks;
        [SerializeField] private int durationInTicks;
        [SerializeField] private int endingStepDurationInTicks;
        [SerializeField] private int cooldownInTicks;

        public float MedicineCosts => medicineCosts;

        public int AttendeesRequestDurationInTicks => attendeesRequestDurationInTicks;

        public int DurationInTicks => durationInTicks;

        public int EndingStepDurationInTicks => endingStepDurationInTicks;

        public int CooldownInTicks => cooldownInTicks;
    }
}
