// Stand-in for Unity (UnityEngine.VFX.VisualEffect): nothing is simulated; the effect keeps its exposed
// properties and whether it plays, see README.md.
using System.Collections.Immutable;

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        // Immutable maps, replaced on every change, so copies made by Instantiate share nothing mutable.
        private ImmutableDictionary<int, float> _floats = ImmutableDictionary<int, float>.Empty;
        private ImmutableDictionary<int, Vector3> _vectors = ImmutableDictionary<int, Vector3>.Empty;

        public bool isPlaying { get; private set; } = true;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public void SetFloat(int nameID, float f) => _floats = _floats.SetItem(nameID, f);
        public float GetFloat(int nameID) => _floats.TryGetValue(nameID, out float f) ? f : 0f;
        public void SetVector3(int nameID, Vector3 v) => _vectors = _vectors.SetItem(nameID, v);
    }
}
