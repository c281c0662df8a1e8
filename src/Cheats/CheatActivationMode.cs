/*
 * Two ways a cheat can be activated, normal or alternate.
 */
namespace RALVALOR.Game.Cheats {
    public enum CheatActivationMode {
        Normal,
        Alternate
    }
}
