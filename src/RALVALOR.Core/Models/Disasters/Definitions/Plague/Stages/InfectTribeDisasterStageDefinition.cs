namespace RALVALOR.Core.Models.Disasters.Definitions.Plague.Stages
{
    public class InfectTribeDisasterStageDefinition
    {
    }
}
