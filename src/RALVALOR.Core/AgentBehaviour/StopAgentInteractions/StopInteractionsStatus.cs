/*
 * Phases of the keep-apart order; Available, listed first, is the default.
 */
namespace RALVALOR.Core.AgentBehaviour.StopAgentInteractions
{
    public enum StopInteractionsStatus
    {
        Available,
        Active,
        Cooldown
    }
}
