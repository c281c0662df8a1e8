using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Tribe
{
    /// <summary>
    /// The numbers the tribe and its members are balanced by.
    /// </summary>
    [Serializable]
    public class TribeBalancing
    {
        [SerializeField] private int startingAgentCount = 6;
        [SerializeField] private int startingAnimalCount = 2;
        [SerializeField] private float agentBaseFear = 10f;
        [SerializeField] private float fearGainPerTickInDark = 0.2f;
        [SerializeField] private float fearLossPerTick = 0.5f;
        [SerializeField] private int needDecreaseIntervalInTicks = 240;
        [SerializeField] private int needSatisfactionIntervalInTicks = 20;
        [SerializeField] private float growthPerDay = 50f;
        [SerializeField] private float influenceGainPerDay = 1f;
        [SerializeField] private float influenceGainPerDaySinceLastRiot = 0.1f;
        [SerializeField] private float unrestThreshold = 50f;
        [SerializeField] private float unrestThresholdPerStability = 10f;
        [SerializeField] private int unrestOutbreakDurationInTicks = 40;
        [SerializeField] private float valueChangeCosts = 10f;
        [SerializeField] private float cohesionThreshold = 20f;
        [SerializeField] private float cohesionThresholdPerFear = -0.1f;
        [SerializeField] private float cohesionThresholdPerOutpost = 10f;
        [SerializeField] private float locustHiveDamagePerTick = 2f;

        /// <summary>
        /// How many members the tribe starts a run with.
        /// </summary>
        public int StartingAgentCount => startingAgentCount;

        /// <summary>
        /// How many animals roam the home quadrant at a run's start.
        /// </summary>
        public int StartingAnimalCount => startingAnimalCount;

        /// <summary>
        /// The fear a member is born with and calms down to.
        /// </summary>
        public float AgentBaseFear => agentBaseFear;

        /// <summary>
        /// The fear a member gains each tick on a tile in the dark.
        /// </summary>
        public float FearGainPerTickInDark => fearGainPerTickInDark;

        /// <summary>
        /// The fear a member loses each tick in the light.
        /// </summary>
        public float FearLossPerTick => fearLossPerTick;

        /// <summary>
        /// Ticks in which a need falls by one step while it is not being met.
        /// </summary>
        public int NeedDecreaseIntervalInTicks => needDecreaseIntervalInTicks;

        /// <summary>
        /// Ticks in which a need rises by one step while it is being met.
        /// </summary>
        public int NeedSatisfactionIntervalInTicks => needSatisfactionIntervalInTicks;

        /// <summary>
        /// The growth (of 100 for a new member) of a content tribe a day.
        /// </summary>
        public float GrowthPerDay => growthPerDay;

        public float InfluenceGainPerDay => influenceGainPerDay;

        /// <summary>
        /// The influence gained a day more for each day since the last riot.
        /// </summary>
        public float InfluenceGainPerDaySinceLastRiot => influenceGainPerDaySinceLastRiot;

        /// <summary>
        /// Panic and riot charge up while fear and discontent lie above this, and calm down below it.
        /// </summary>
        public float UnrestThreshold => unrestThreshold;

        public float UnrestThresholdPerStability => unrestThresholdPerStability;

        public int UnrestOutbreakDurationInTicks => unrestOutbreakDurationInTicks;

        /// <summary>
        /// The influence a step of tolerance or stability costs.
        /// </summary>
        public float ValueChangeCosts => valueChangeCosts;

        public float CohesionThreshold => cohesionThreshold;

        public float CohesionThresholdPerFear => cohesionThresholdPerFear;

        public float CohesionThresholdPerOutpost => cohesionThresholdPerOutpost;

        /// <summary>
        /// The health a hunter takes from a locust hive each tick it attacks it.
        /// </summary>
        public float LocustHiveDamagePerTick => locustHiveDamagePerTick;
    }
}
