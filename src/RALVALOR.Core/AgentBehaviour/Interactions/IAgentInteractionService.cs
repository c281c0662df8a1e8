namespace RALVALOR.Core.AgentBehaviour.Interactions
{
    public interface IAgentInteractionService
    {
        /// <summary>
        /// The chance of an encounter to go well, from 0 to 1, by the tribe's tolerance.
        /// </summary>
        float ToleranceBaseValue { get; }
    }
}
