namespace RALVALOR.Core.Models.InnerConflict.Definitions
{
    public class ConflictDefinitions
    {
    }
}
