namespace RALVALOR.Core.Models.ResourceGathering
{
    /// <summary>
    /// The tool an agent holds in the right hand; the name of a value is its label in the agent's sprite library.
    /// None: an empty hand.
    /// </summary>
    public enum GatheringTool
    {
        None
    }
}
