using System;
using RALVALOR.Core.Audio.Fabric;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions
{
    /// <summary>
    /// A stage that only lasts (the eclipse's, the cataclysm's), and the base of the stages that do something when
    /// they start. Its disaster gives it its type, number and next stage.
    /// </summary>
    [Serializable]
    public class DisasterStageDefinition : IDisasterStageDefinition
    {
        [SerializeField] private int durationInTicks;
        [SerializeField] private FabricEventName sfxEventName;

        public DisasterType Type { get; private set; }

        public int Stage { get; private set; }

        public int DurationInTicks => durationInTicks;

        public FabricEventName SfxEventName => sfxEventName;

        protected IDisasterStageDefinition NextStage { get; private set; }

        internal void Link(DisasterType type, int stage, IDisasterStageDefinition next)
        {
            Type = type;
            Stage = stage;
            NextStage = next;
        }
    }
}
