/*
 * Base component for the tile-type marker entities. It receives the tile and the graphics
 * configuration through Zenject method injection and gives subclasses the tile graphics for the
 * tile's biome.
 */
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Game.GraphicsConfiguration;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Tiles
{
    // ReSharper disable once InconsistentNaming
    public class TileTypeSpecificEntity : MonoBehaviour
    {
        private ITile _tile;
        private Graphics _graphics;

        [Inject]
        public void Inject(ITile tileInput, Graphics graphicsInput)
        {
            _tile = tileInput;
            _graphics = graphicsInput;
        }

        /// <summary>
        /// Looked up on every access, so it reads null fields if Inject has not been called yet.
        /// </summary>
        protected TileTypesGraphics TileTypesGraphics => _graphics.Biomes.GetFor(_tile.Biome).Tiles;
    }
}
