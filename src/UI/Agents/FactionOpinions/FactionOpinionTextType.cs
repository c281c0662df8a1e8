/*
 * Short or long form of a faction opinion text.
 */
namespace RALVALOR.Game.UI.Agents.FactionOpinions {
    public enum FactionOpinionTextType {
        Short,
        Long
    }
}
