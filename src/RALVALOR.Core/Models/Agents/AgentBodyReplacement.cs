namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// A part of the body that the tribe's members can have replaced (an underscore stands for a space in its name).
    /// </summary>
    public enum AgentBodyReplacement
    {
        Wooden_Arm
    }
}
