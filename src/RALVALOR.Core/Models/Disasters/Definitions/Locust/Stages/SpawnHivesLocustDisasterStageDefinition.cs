namespace RALVALOR.Core.Models.Disasters.Definitions.Locust.Stages
{
    public class SpawnHivesLocustDisasterStageDefinition
    {
    }
}
