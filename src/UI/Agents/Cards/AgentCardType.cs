/*
 * Agent card layouts: regular, extended and extended compact, values 0 to 2.
 */
namespace RALVALOR.Game.UI.Agents.Cards {
    public enum AgentCardType {
        Regular,
        Extended,
        ExtendedCompact
    }
}
