// Stand-in for Unity (UnityEngine.Renderer and its kinds): plain holders of what the code sets, nothing is drawn; see README.md.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material _sharedMaterial;
        // The renderer the material copy was made for (a copy made by Instantiate makes its own on first read).
        private Renderer _instanceOwner;

        public bool enabled { get; set; } = true;

        // As in Unity, reading material hands out this renderer's own copy of the assigned material (made on the
        // first read), so changes to it stay with this renderer; sharedMaterial is the assigned one itself.
        public Material material
        {
            get
            {
                if (!ReferenceEquals(_instanceOwner, this) && (object)_sharedMaterial != null)
                {
                    _sharedMaterial = new Material(_sharedMaterial) { name = _sharedMaterial.name + " (Instance)" };
                    _instanceOwner = this;
                }
                return _sharedMaterial;
            }
            set => sharedMaterial = value;
        }

        public Material sharedMaterial
        {
            get => _sharedMaterial;
            set
            {
                _sharedMaterial = value;
                _instanceOwner = null;
            }
        }

        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public enum SpriteSortPoint
    {
        Center = 0,
        Pivot = 1,
    }

    public sealed class SpriteRenderer : Renderer
    {
        // As in Unity, a sprite renderer starts with the shared default sprite material.
        private static readonly Material SpritesDefault = new Material((Shader)null) { name = "Sprites-Default" };

        public SpriteRenderer()
        {
            sharedMaterial = SpritesDefault;
        }

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public SpriteSortPoint spriteSortPoint { get; set; }
    }

    public class MeshRenderer : Renderer
    {
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
    }

    public sealed class SpriteMask : Renderer
    {
        public int frontSortingOrder { get; set; }
        public int backSortingOrder { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get => _positions.Length;
            set
            {
                var positions = new Vector3[System.Math.Max(0, value)];
                System.Array.Copy(_positions, positions, System.Math.Min(_positions.Length, positions.Length));
                _positions = positions;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < _positions.Length)
            {
                // copy on write: a copy made by Instantiate shares the array
                var positions = (Vector3[])_positions.Clone();
                positions[index] = position;
                _positions = positions;
            }
            else
            {
                Debug.LogError($"LineRenderer.SetPosition index out of bounds: {index} (positionCount {_positions.Length})");
            }
        }
    }
}
