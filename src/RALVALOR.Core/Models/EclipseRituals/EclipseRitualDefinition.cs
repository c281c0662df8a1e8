/*
 * Serialized settings of the eclipse ritual, exposed read-only: the influence cost, the duration
 * and the cooldown, the last two counted in ticks.
 */
using System;
using UnityEngine;

namespace RALVALOR.Core.Models.EclipseRituals
{
    [Serializable]
    public class EclipseRitualDefinition
    {
        [SerializeField] private float costsInInfluence;
        [SerializeField] private int durationInTicks;
        [SerializeField] private int cooldownInTicks;

        public float CostsInInfluence => costsInInfluence;

        public int DurationInTicks => durationInTicks;

        public int CooldownInTicks => cooldownInTicks;
    }
}
