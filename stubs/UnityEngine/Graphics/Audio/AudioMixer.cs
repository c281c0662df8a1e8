// Stand-in for Unity (UnityEngine.Audio): no sound is mixed; the mixer keeps its exposed parameters and the
// snapshot it was last told to transition to, see README.md.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public enum AudioMixerUpdateMode
    {
        Normal = 0,
        UnscaledTime = 1,
    }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();
        private readonly Dictionary<string, AudioMixerSnapshot> _snapshots = new Dictionary<string, AudioMixerSnapshot>();

        // Stand-in-only: a mixer asset with its exposed parameters and snapshots (the asset file is not read here).
        public AudioMixer(string name, IEnumerable<string> exposedParameters, IEnumerable<string> snapshotNames)
        {
            this.name = name;
            foreach (string parameter in exposedParameters)
            {
                _parameters[parameter] = 0f;
            }
            foreach (string snapshotName in snapshotNames)
            {
                _snapshots[snapshotName] = new AudioMixerSnapshot(this, snapshotName);
            }
        }

        public AudioMixerUpdateMode updateMode { get; set; }

        // The snapshot of the last transition (stand-in internal).
        internal AudioMixerSnapshot TargetSnapshot { get; set; }
        internal float TransitionTime { get; set; }

        // Only exposed parameters can be set, as in Unity (false otherwise).
        public bool SetFloat(string name, float value)
        {
            if (name == null || !_parameters.ContainsKey(name))
            {
                return false;
            }
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            if (name != null && _parameters.TryGetValue(name, out value))
            {
                return true;
            }
            value = 0f;
            return false;
        }

        public AudioMixerSnapshot FindSnapshot(string name) =>
            name != null && _snapshots.TryGetValue(name, out AudioMixerSnapshot snapshot) ? snapshot : null;
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer audioMixer, string name)
        {
            this.audioMixer = audioMixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; }

        public void TransitionTo(float timeToReach)
        {
            audioMixer.TargetSnapshot = this;
            audioMixer.TransitionTime = timeToReach;
        }
    }
}
