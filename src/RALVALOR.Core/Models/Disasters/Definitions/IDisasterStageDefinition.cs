using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Core.Models.Disasters.Definitions
{
    public interface IDisasterStageDefinition
    {
        DisasterType Type { get; }

        /// <summary>
        /// The stage's number in its disaster, from 1.
        /// </summary>
        int Stage { get; }

        int DurationInTicks { get; }

        /// <summary>
        /// The sound played when the stage starts.
        /// </summary>
        FabricEventName SfxEventName { get; }
    }
}
