namespace RALVALOR.Core.Models.Factions
{
    public interface IFaction
    {
    }
}
