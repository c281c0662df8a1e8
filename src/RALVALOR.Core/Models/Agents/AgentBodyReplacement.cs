namespace RALVALOR.Core.Models.Agents
{
    public class AgentBodyReplacement
    {
    }
}
