// Stand-in for Unity (UnityEngine.Material): a plain holder of the property values set on it, see README.md.
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private static readonly int MainTexStId = Shader.PropertyToID("_MainTex_ST");

        // Immutable maps, replaced on every change: copies (new Material(source), Instantiate) share nothing mutable.
        private ImmutableDictionary<int, float> _floats = ImmutableDictionary<int, float>.Empty;
        private ImmutableDictionary<int, Color> _colors = ImmutableDictionary<int, Color>.Empty;
        private ImmutableDictionary<int, Vector4> _vectors = ImmutableDictionary<int, Vector4>.Empty;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _floats = source._floats;
            _colors = source._colors;
            _vectors = source._vectors;
            mainTexture = source.mainTexture;
        }

        /// <summary>
        /// This is internal and read-only here, while Unity's Material.shader is public and can be
        /// set.
        /// </summary>
        internal Shader shader { get; }

        public Color color
        {
            get => GetColor(ColorId);
            set => SetColor(ColorId, value);
        }

        public Texture mainTexture { get; set; }

        public Vector2 mainTextureScale
        {
            get => _vectors.TryGetValue(MainTexStId, out Vector4 st) ? new Vector2(st.x, st.y) : Vector2.one;
            set
            {
                Vector2 offset = mainTextureOffset;
                _vectors = _vectors.SetItem(MainTexStId, new Vector4(value.x, value.y, offset.x, offset.y));
            }
        }

        public Vector2 mainTextureOffset
        {
            get => _vectors.TryGetValue(MainTexStId, out Vector4 st) ? new Vector2(st.z, st.w) : Vector2.zero;
            set
            {
                Vector2 scale = mainTextureScale;
                _vectors = _vectors.SetItem(MainTexStId, new Vector4(scale.x, scale.y, value.x, value.y));
            }
        }

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => _floats = _floats.SetItem(nameID, value);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => _floats.TryGetValue(nameID, out float value) ? value : 0f;

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => _colors = _colors.SetItem(nameID, value);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        /// <summary>
        /// No shader defaults are read here: an unset _Color gives white and any other unset color
        /// gives clear black. Unity starts each property at its shader's default.
        /// </summary>
        public Color GetColor(int nameID) =>
            _colors.TryGetValue(nameID, out Color value) ? value : nameID == ColorId ? Color.white : default;

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => _vectors = _vectors.SetItem(nameID, value);

    }
}
