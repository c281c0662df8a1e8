using System;

namespace RALVALOR.Core.AgentBehaviour.Interactions
{
    /// <summary>
    /// How an encounter between two agents went.
    /// </summary>
    public enum AgentInteractionResult
    {
        Positive,
        Neutral,
        Negative
    }

    public static class AgentInteractionResultExtensions
    {
        /// <summary>
        /// The face shown above an agent after the interaction.
        /// </summary>
        public static string ToEmoticon(this AgentInteractionResult value)
        {
            return value switch
            {
                AgentInteractionResult.Positive => ":)",
                AgentInteractionResult.Neutral => ":|",
                AgentInteractionResult.Negative => ":(",
                _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
            };
        }
    }

    /// <summary>
    /// An encounter of an agent with another one, as the agent took it.
    /// </summary>
    public class AgentInteraction
    {
        public AgentInteraction(AgentInteractionResult result)
        {
            Result = result;
        }

        public AgentInteractionResult Result { get; }
    }
}
