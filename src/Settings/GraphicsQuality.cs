/*
 * Graphics quality levels, declared from High as 0 to Low as 2.
 */
namespace RALVALOR.Game.Settings {
    public enum GraphicsQuality {
        High,
        Medium,
        Low
    }
}
