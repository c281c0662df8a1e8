namespace RALVALOR.Core.Models.Disasters.Definitions.Flood.Stages
{
    public class RaiseWaterLevelsFloodDisasterStageDefinition
    {
    }
}
