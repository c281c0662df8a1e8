namespace RALVALOR.Core.Models.Perks
{
    public static class PerksExtensions
    {
    }
}
