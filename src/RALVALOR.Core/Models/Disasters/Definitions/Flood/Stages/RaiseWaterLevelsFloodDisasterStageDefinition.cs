using System;
using RALVALOR.Core.Models.Water;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions.Flood.Stages
{
    /// <summary>
    /// A flood stage that raises the water on each tile by a level, with its chance, when it starts; the highest
    /// level is the one the flood reaches with it.
    /// </summary>
    [Serializable]
    public class RaiseWaterLevelsFloodDisasterStageDefinition : DisasterStageDefinition, IWaterLevelChangingDisasterStageDefinition
    {
        [SerializeField] private WaterLevel highestWaterLevel;
        [SerializeField] private float chance = 1f;

        public WaterLevel HighestWaterLevel => highestWaterLevel;

        public float Chance => chance;

        public IDisasterStageDefinition Next => NextStage;
    }
}
