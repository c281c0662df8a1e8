namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// What can be added to the looks of the tribe's members (an underscore stands for a space in its name).
    /// </summary>
    public enum AgentAugmentation
    {
        Glowing_Eyes,
        Poisoned_Skin
    }
}
