namespace RALVALOR.Core.AgentBehaviour.Interactions
{
    public interface IAgentInteractionService
    {
    }
}
