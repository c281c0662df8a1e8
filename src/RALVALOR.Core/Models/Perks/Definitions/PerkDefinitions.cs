namespace RALVALOR.Core.Models.Perks.Definitions
{
    public class PerkDefinitions
    {
    }
}
