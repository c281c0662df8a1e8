using System;
using RALVALOR.Core.Models.Water;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions.Flood.Stages
{
    /// <summary>
    /// A flood stage that raises the water up to its level.
    /// </summary>
    [Serializable]
    public class RaiseWaterLevelsFloodDisasterStageDefinition : DisasterStageDefinition, IWaterLevelChangingDisasterStageDefinition
    {
        [SerializeField] private WaterLevel highestWaterLevel;

        public WaterLevel HighestWaterLevel => highestWaterLevel;

        public IDisasterStageDefinition Next => NextStage;
    }
}
