namespace RALVALOR.Core.AgentBehaviour.StopAgentInteractions
{
    public interface IStopInteractionsService
    {
    }
}
