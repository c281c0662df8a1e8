using System;
using RALVALOR.Core.Models.Quadrants;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions.Locust.Stages
{
    /// <summary>
    /// A locust stage that spawns hives in a quadrant; the wave that follows it is the stronger the more of them
    /// are left.
    /// </summary>
    [Serializable]
    public class SpawnHivesLocustDisasterStageDefinition : DisasterStageDefinition
    {
        [SerializeField] private int numberOfHives;
        [SerializeField] private QuadrantId quadrantId;
        [SerializeField] private WaveLocustDisasterStageDefinition wave;

        public int NumberOfHives => numberOfHives;

        public QuadrantId QuadrantId => quadrantId;

        public WaveLocustDisasterStageDefinition Next => wave;
    }
}
