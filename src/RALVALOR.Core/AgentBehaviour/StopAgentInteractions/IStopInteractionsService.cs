namespace RALVALOR.Core.AgentBehaviour.StopAgentInteractions
{
    public interface IStopInteractionsService
    {
        IStopInteractions StopInteractions { get; }

        /// <summary>
        /// Gives the order; forced, even while it cools down.
        /// </summary>
        void Activate(bool force);

        /// <summary>
        /// Pays the influence and gives the order.
        /// </summary>
        void RemoveInfluenceAndActivate();
    }
}
