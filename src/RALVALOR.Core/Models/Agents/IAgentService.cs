namespace RALVALOR.Core.Models.Agents
{
    public interface IAgentService
    {
    }
}
