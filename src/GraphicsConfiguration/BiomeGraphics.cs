/*
 * Bundles the tile-type graphics and water sprites of one biome, set in the inspector and exposed
 * read-only.
 */
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[System.Serializable]
	public class BiomeGraphics {
		[SerializeField]
		private TileTypesGraphics tiles = new TileTypesGraphics();

		[SerializeField]
		private WaterGraphics water = new WaterGraphics();

		public TileTypesGraphics Tiles => tiles;

		public WaterGraphics Water => water;
	}
}
