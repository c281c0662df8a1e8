// Stand-in for Unity (UnityEngine.Animator, RuntimeAnimatorController, AnimationClip, AnimatorStateInfo):
// nothing is animated here; the animator keeps its parameters and the state it was told to play, see README.md.
using System.Collections.Immutable;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2,
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; protected set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int shortNameHash, float normalizedTime)
        {
            this.shortNameHash = shortNameHash;
            this.normalizedTime = normalizedTime;
        }

        public int shortNameHash { get; }
        public float normalizedTime { get; }
    }

    public class Animator : Behaviour
    {
        // Immutable maps, replaced on every change: Instantiate copies the fields, and the copy shares nothing mutable.
        private ImmutableDictionary<int, bool> _bools = ImmutableDictionary<int, bool>.Empty;
        private ImmutableDictionary<int, float> _floats = ImmutableDictionary<int, float>.Empty;
        private ImmutableDictionary<int, AnimatorStateInfo> _layerStates = ImmutableDictionary<int, AnimatorStateInfo>.Empty;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }

        // Unity hashes names with CRC-32.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return unchecked((int)(crc ^ 0xFFFFFFFF));
        }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => _bools = _bools.SetItem(id, value);
        public void SetFloat(int id, float value) => _floats = _floats.SetItem(id, value);

        /// <summary>
        /// The new state shows at once in GetCurrentAnimatorStateInfo, while Unity switches to it
        /// only when the animator next updates.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) =>
            _layerStates = _layerStates.SetItem(layer, new AnimatorStateInfo(stateNameHash, normalizedTime));

        /// <summary>
        /// A layer that was never played gives the default struct here, with hash 0 and time 0,
        /// while Unity reports the layer's default state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            _layerStates.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : default;

        // Advances the states by deltaTime * speed, measured in the length of the clip of the state's name.
        public void Update(float deltaTime)
        {
            foreach ((int layer, AnimatorStateInfo state) in _layerStates)
            {
                float length = ClipLength(state.shortNameHash);
                if (length > 0f)
                {
                    _layerStates = _layerStates.SetItem(layer, new AnimatorStateInfo(state.shortNameHash,
                        state.normalizedTime + deltaTime * speed / length));
                }
            }
        }

        private float ClipLength(int stateNameHash)
        {
            if (runtimeAnimatorController == null)
            {
                return 0f;
            }
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
            {
                if (clip != null && StringToHash(clip.name) == stateNameHash)
                {
                    return clip.length;
                }
            }
            return 0f;
        }
    }
}
