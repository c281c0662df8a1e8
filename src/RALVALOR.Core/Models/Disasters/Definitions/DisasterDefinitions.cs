namespace RALVALOR.Core.Models.Disasters.Definitions
{
    public class DisasterDefinitions
    {
    }
}
