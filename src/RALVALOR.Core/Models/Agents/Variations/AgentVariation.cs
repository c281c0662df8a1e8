namespace RALVALOR.Core.Models.Agents.Variations
{
    public class AgentVariation
    {
    }
}
