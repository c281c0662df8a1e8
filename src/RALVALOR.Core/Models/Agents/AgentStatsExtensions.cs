using RALVALOR.Core.Attributes;

namespace RALVALOR.Core.Models.Agents
{
    public static class AgentStatsExtensions
    {
        /// <summary>
        /// A number of unemployed members: red while there are any.
        /// </summary>
        public static string ColorizeUnemploymentNumber(this int count)
        {
            return AttributeColorizeExtensions.Colorize(count.ToString(), count > 0);
        }
    }
}
