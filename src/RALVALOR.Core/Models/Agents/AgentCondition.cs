namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// A state an agent is in besides what it does, which the disasters' panels count.
    /// </summary>
    public enum AgentCondition
    {
        InDanger,
        InShock,
        InWater,
        Insane,
        Sick
    }
}
