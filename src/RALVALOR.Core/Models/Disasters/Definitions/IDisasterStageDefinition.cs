namespace RALVALOR.Core.Models.Disasters.Definitions
{
    public interface IDisasterStageDefinition
    {
    }
}
