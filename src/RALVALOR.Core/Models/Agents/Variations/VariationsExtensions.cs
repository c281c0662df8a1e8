namespace RALVALOR.Core.Models.Agents.Variations
{
    public static class VariationsExtensions
    {
    }
}
