namespace RALVALOR.Core.Models.Agents
{
    public class AgentAugmentation
    {
    }
}
