using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions.Locust.Stages
{
    /// <summary>
    /// A locust stage in which the swarm of the hives left eats a part of the food over the stage: the hives leave
    /// with it.
    /// </summary>
    [Serializable]
    public class WaveLocustDisasterStageDefinition : DisasterStageDefinition
    {
        [SerializeField] private float foodLossFractionPerHive;

        public float CalculateFoodLossFraction(int hiveCount)
        {
            return Mathf.Clamp(hiveCount * foodLossFractionPerHive, 0f, 1f);
        }
    }
}
