/*
 * Maps an opinion value to one of five categories and colours text by its category.
 */
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Agents.Opinions
{
    /// <summary>
    /// Opinions run from <see cref="MinOpinion"/> to <see cref="MaxOpinion"/>; their categories split that range
    /// into five steps around the neutral middle.
    /// </summary>
    public static class OpinionsExtensions
    {
        public const int MinOpinion = -100;

        public const int MaxOpinion = 100;

        private const int Strong = 50;

        private const int Mild = 10;

        public static AgentOpinionCategory ToAgentOpinionCategory(this int opinion)
        {
            // The cast relies on both enums listing their five values from worst to best, matching
            // steps 0 to 4.
            return (AgentOpinionCategory)ToStep(opinion);
        }

        public static FactionOpinionCategory ToFactionOpinionCategory(this int opinion)
        {
            return (FactionOpinionCategory)ToStep(opinion);
        }

        public static string Colorize(this AgentOpinionCategory category, string text)
        {
            return Colorize((int)category, text);
        }

        public static string Colorize(this FactionOpinionCategory category, string text)
        {
            return Colorize((int)category, text);
        }

        private static int ToStep(int opinion)
        {
            // The bounds are: -50 and below is step 0, -49 to -11 is step 1, -10 to 10 is step 2,
            // 11 to 49 is step 3, and 50 and up is step 4; for example, -10 is Neutral and -11 is
            // Dislike.
            return opinion <= -Strong ? 0 : opinion < -Mild ? 1 : opinion <= Mild ? 2 : opinion < Strong ? 3 : 4;
        }

        private static string Colorize(int step, string text)
        {
            // Step 2 text comes back unchanged; lower steps are wrapped in red tags and higher
            // steps in green tags, which are then passed through ReplaceColors.
            return step == 2 ? text : step < 2 ? $"<red>{text}</red>".ReplaceColors() : $"<green>{text}</green>".ReplaceColors();
        }
    }
}
