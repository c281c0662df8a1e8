namespace RALVALOR.Core.Models.Agents.Opinions
{
    public static class OpinionsExtensions
    {
    }
}
