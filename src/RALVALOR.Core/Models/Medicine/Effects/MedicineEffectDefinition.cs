using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Medicine.Effects
{
    /// <summary>
    /// What the tribe's consumption of a medicine takes and does.
    /// </summary>
    [Serializable]
    public class MedicineEffectDefinition
    {
        [SerializeField] private MedicineConsumptionType type;
        [SerializeField] private bool enabled;
        [SerializeField] private float consumptionPerPeriod;
        [SerializeField] private float consumptionLastsInTicks;
        [SerializeField] private float effectStrength;

        public MedicineConsumptionType Type => type;

        /// <summary>
        /// Whether the medicine is in the game yet (else it is shown as coming soon).
        /// </summary>
        public bool Enabled => enabled;

        /// <summary>
        /// The amount the tribe takes at the start of each period.
        /// </summary>
        public float ConsumptionPerPeriod => consumptionPerPeriod;

        /// <summary>
        /// How long one consumption works.
        /// </summary>
        public float ConsumptionLastsInTicks => consumptionLastsInTicks;

        public float EffectStrength => effectStrength;
    }
}
