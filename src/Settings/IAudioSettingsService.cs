/*
 * Reads and writes the master, music and effects volumes as float values.
 */
using UnityEngine.Audio;

namespace RALVALOR.Game.Settings {
    public interface IAudioSettingsService {
        float MasterVolume { get; set; }
        float MusicVolume { get; set; }
        float SfxVolume { get; set; }
    }
}
