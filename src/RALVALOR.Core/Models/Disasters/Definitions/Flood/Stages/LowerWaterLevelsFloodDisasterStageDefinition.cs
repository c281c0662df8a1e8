using System;
using RALVALOR.Core.Models.Water;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions.Flood.Stages
{
    /// <summary>
    /// A flood stage that lowers the water on each tile by a level when it starts; the highest level is the one left.
    /// </summary>
    [Serializable]
    public class LowerWaterLevelsFloodDisasterStageDefinition : DisasterStageDefinition, IWaterLevelChangingDisasterStageDefinition
    {
        [SerializeField] private WaterLevel highestWaterLevel;

        public WaterLevel HighestWaterLevel => highestWaterLevel;

        public IDisasterStageDefinition Next => NextStage;
    }
}
