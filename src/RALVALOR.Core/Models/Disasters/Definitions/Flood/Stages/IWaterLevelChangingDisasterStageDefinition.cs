using RALVALOR.Core.Models.Water;

namespace RALVALOR.Core.Models.Disasters.Definitions.Flood.Stages
{
    /// <summary>
    /// A flood stage that brings the water to its level when it starts.
    /// </summary>
    public interface IWaterLevelChangingDisasterStageDefinition : IDisasterStageDefinition
    {
        WaterLevel HighestWaterLevel { get; }
    }
}
