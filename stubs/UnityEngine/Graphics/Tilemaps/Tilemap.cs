// Stand-in for Unity (UnityEngine.Tilemaps): the tilemap keeps the tiles set per cell; nothing is drawn, see README.md.
using System.Collections.Immutable;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
        public Sprite sprite { get; set; }
    }

    public sealed class Tilemap : GridLayout
    {
        public enum Orientation
        {
            XY = 0,
            XZ = 1,
            YX = 2,
            YZ = 3,
            ZX = 4,
            ZY = 5,
            Custom = 6,
        }

        // Immutable, replaced on every change, so a copy made by Instantiate shares nothing mutable.
        private ImmutableDictionary<Vector3Int, TileBase> _tiles = ImmutableDictionary<Vector3Int, TileBase>.Empty;

        public Vector3 tileAnchor { get; set; } = new Vector3(0.5f, 0.5f, 0f);
        public Orientation orientation { get; set; }
        /// <summary>
        /// Kept apart from orientation here: setting orientation leaves this matrix as it is, while
        /// in Unity the matrix follows orientation unless that is Custom.
        /// </summary>
        public Matrix4x4 orientationMatrix { get; set; } = Matrix4x4.identity;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                _tiles = _tiles.Remove(position);
            }
            else
            {
                _tiles = _tiles.SetItem(position, tile);
            }
        }

        public TileBase GetTile(Vector3Int position)
        {
            if (_tiles.TryGetValue(position, out TileBase tile) && tile != null)
            {
                return tile;
            }
            return null;
        }
    }

    public sealed class TilemapRenderer : Renderer
    {
        public enum Mode
        {
            Chunk = 0,
            Individual = 1,
            SRPBatch = 2,
        }

        public Mode mode { get; set; }
    }
}
