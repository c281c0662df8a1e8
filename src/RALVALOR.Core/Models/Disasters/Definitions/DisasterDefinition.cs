using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Disasters.Definitions.Cataclysm.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Eclipse.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Flood.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Locust.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Plague.Stages;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions
{
    /// <summary>
    /// A disaster of the run: when it starts and its stages, one after the other. Of the stage lists, the ones of
    /// its type are filled: a locust disaster's waves (each hive spawning with its wave), a flood's raising then
    /// lowering stages, a plague's infections, the eclipse's shock, the cataclysm's stages that drive members insane,
    /// and plain stages that only last.
    /// </summary>
    [Serializable]
    public class DisasterDefinition
    {
        [SerializeField] private DisasterType disasterType;
        [SerializeField] private int startRound;
        [SerializeField] private List<DisasterStageDefinition> stages = new();
        [SerializeField] private List<SpawnHivesLocustDisasterStageDefinition> locustWaves = new();
        [SerializeField] private List<RaiseWaterLevelsFloodDisasterStageDefinition> raiseWaterLevels = new();
        [SerializeField] private List<LowerWaterLevelsFloodDisasterStageDefinition> lowerWaterLevels = new();
        [SerializeField] private List<InfectTribeDisasterStageDefinition> infectTribe = new();
        [SerializeField] private List<ShockTribeEclipseDisasterStageDefinition> shockTribe = new();
        [SerializeField] private List<DriveInsaneCataclysmDisasterStageDefinition> driveInsane = new();

        [NonSerialized] private List<DisasterStageDefinition> _stages;

        public DisasterType DisasterType => disasterType;

        public int StartRound => startRound;

        public int EndRound => startRound + Stages.Sum(stage => stage.DurationInTicks);

        public IReadOnlyList<DisasterStageDefinition> Stages => _stages ??= LinkStages();

        private List<DisasterStageDefinition> LinkStages()
        {
            List<DisasterStageDefinition> all = stages
                .Concat(locustWaves.SelectMany(spawnHives => new DisasterStageDefinition[] { spawnHives, spawnHives.Next }))
                .Concat(raiseWaterLevels)
                .Concat(lowerWaterLevels)
                .Concat(infectTribe)
                .Concat(shockTribe)
                .Concat(driveInsane)
                .ToList();
            for (var i = 0; i < all.Count; i++)
            {
                all[i].Link(disasterType, i + 1, i + 1 < all.Count ? all[i + 1] : null);
            }

            return all;
        }
    }
}
