namespace RALVALOR.Core.Models.Factions.Philosophical
{
    public static class PhilosophicalExtensions
    {
    }
}
