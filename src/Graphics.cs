/*
 * Unity-serialized graphics settings that answer macro-tile sprite counts and tile decoration
 * settings. Both queries descend the biome data in the same order: biome, then tile type, then
 * tile style.
 */
using System;
using RALVALOR.Core.Models.MacroTiles;
using RALVALOR.Core.Models.TileDecorations;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Game.GraphicsConfiguration;

namespace RALVALOR.Game
{
	[Serializable]
	public class Graphics :
		IMacroTileGraphics,
		ITileDecorationGraphics
	{
		public TileUiGraphics TileUi => tileUi;
		public BiomesGraphics Biomes => biomes;
		
		public int GetNumberOfMacroTileSprites(Biome biome, TileType tileType, TileStyle tileStyle, MacroTileSize size)
		{
			// The count is the length of the sprite array for the requested macro-tile size within
			// the chosen biome, type and style.
			return biomes.GetFor(biome).Tiles.GetFor(tileType).GetFor(tileStyle).GetMacroTilesFor(size).Length;
		}

		public TileTypeDecorationGraphicsSettings GetDecorationSettings(Biome biome, TileType tileType, TileStyle tileStyle)
		{
			return biomes.GetFor(biome).Tiles.GetFor(tileType).GetFor(tileStyle).Decorations;
		}
		
		/// <summary>
		/// Both fields are serialized for the inspector and start with new instances, so the
		/// getters return an object before Unity assigns any data.
		/// </summary>
		[UnityEngine.SerializeField]
		private TileUiGraphics tileUi = new TileUiGraphics();
		[UnityEngine.SerializeField]
		private BiomesGraphics biomes = new BiomesGraphics();
	}
}
