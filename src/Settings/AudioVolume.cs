/*
 * Volume channels: master, music and effects, values 0 to 2.
 */
namespace RALVALOR.Game.Settings {
    public enum AudioVolume {
        Master,
        Music,
        Effects
    }
}
