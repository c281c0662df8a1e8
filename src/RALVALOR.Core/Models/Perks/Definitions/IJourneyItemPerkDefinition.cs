namespace RALVALOR.Core.Models.Perks.Definitions
{
    public interface IJourneyItemPerkDefinition
    {
    }
}
