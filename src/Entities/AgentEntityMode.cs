/*
 * Agent entity mode, either Default or AgentsStage, values 0 and 1.
 */
namespace RALVALOR.Game.Entities {
    public enum AgentEntityMode {
        Default,
        AgentsStage
    }
}
