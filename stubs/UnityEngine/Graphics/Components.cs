// Stand-in for Unity (UnityEngine.Light, Canvas, CanvasGroup, AudioListener, colliders, Grid, WindZone,
// TextAsset, RenderSettings, SortingLayer): plain holders of what the code sets, see README.md.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public Texture cookie { get; set; }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        private Vector2[] _points = new Vector2[0];

        // Unity hands out and takes copies.
        public Vector2[] points
        {
            get => (Vector2[])_points.Clone();
            set => _points = value == null ? new Vector2[0] : (Vector2[])value.Clone();
        }
    }

    public class GridLayout : Behaviour
    {
    }

    public sealed class Grid : GridLayout
    {
        public Vector3 cellSize { get; set; } = Vector3.one;
    }

    public sealed class WindZone : Component
    {
        public float windMain { get; set; } = 1f;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text ?? "";
        }

        public string text { get; }

        public override string ToString() => text;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The sorting layers of the project; every name gets a stable id the first time it is asked for.
    /// </summary>
    public static class SortingLayer
    {
        private static readonly System.Collections.Generic.Dictionary<string, int> Ids = new() { { "Default", 0 } };

        public static int NameToID(string name)
        {
            lock (Ids)
            {
                if (!Ids.TryGetValue(name, out int id))
                {
                    id = Ids.Count;
                    Ids[name] = id;
                }

                return id;
            }
        }
    }
}
