/*
 * How an agent is tied to a building: working there or exploring.
 */
namespace RALVALOR.Core.Models.Agents
{
    public enum AgentBuildingAssignmentType
    {
        Work,
        Explorer,
    }
}
