/*
 * Formats a sentiment, or a change to it, with an explicit sign: 3 gives "+3", -2 gives "-2" and 0
 * gives "0".
 */
namespace RALVALOR.Core.Models.Factions.Philosophical
{
    public static class PhilosophicalExtensions
    {
        public static string SentimentToString(this int sentiment)
        {
            return sentiment.ToString("+0;-0;0");
        }

        public static string SentimentChangeToString(this int sentimentChange)
        {
            return sentimentChange.ToString("+0;-0;0");
        }
    }
}
