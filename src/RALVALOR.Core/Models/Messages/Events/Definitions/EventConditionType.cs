namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    public enum EventConditionType
    {
        /// <summary>
        /// The tribe has at least the amount of active members; they are the event's agents.
        /// </summary>
        MinimumAgents,

        /// <summary>
        /// The tribe holds at least the amount of the resource.
        /// </summary>
        MinimumResource
    }
}
