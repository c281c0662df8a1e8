/*
 * Selects a biome's graphics for each tile type. Plain and forest have two styles, rock and copper
 * ore add water-level resource sprites, and the other types use one style. GetFor returns them all
 * through IStyleTileGraphics, and Rock and CopperOre are also exposed as their concrete type.
 */
using System;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[System.Serializable]
	public class TileTypesGraphics {
		[SerializeField]
		private TwoStylesTileGraphics plain = new TwoStylesTileGraphics();

		[SerializeField]
		private TwoStylesTileGraphics forest = new TwoStylesTileGraphics();

		[SerializeField]
		private SingleResourceGraphics rock = new SingleResourceGraphics();

		[SerializeField]
		private OneStyleTileGraphics toadPond = new OneStyleTileGraphics();

		[SerializeField]
		private OneStyleTileGraphics mushroomSwamp = new OneStyleTileGraphics();

		[SerializeField]
		private OneStyleTileGraphics poppyField = new OneStyleTileGraphics();

		[SerializeField]
		private SingleResourceGraphics copperOre = new SingleResourceGraphics();

		[SerializeField]
		private OneStyleTileGraphics ruins = new OneStyleTileGraphics();

		/// <summary>
		/// Each of the eight handled types returns its field. TileType.None and any other value
		/// throw, so a caller can use Has to filter first.
		/// </summary>
		public IStyleTileGraphics GetFor(TileType type) {
			switch (type) {
				case TileType.Plain:
					return plain;
				case TileType.Forest:
					return forest;
				case TileType.Rock:
					return rock;
				case TileType.ToadPond:
					return toadPond;
				case TileType.MushroomSwamp:
					return mushroomSwamp;
				case TileType.PoppyField:
					return poppyField;
				case TileType.CopperOre:
					return copperOre;
				case TileType.Ruins:
					return ruins;
				default:
					throw new ArgumentOutOfRangeException(nameof(type), type, "not configured");
			}
		}

		/// <summary>
		/// Covers the same eight types as GetFor, answers false only for None, and throws for
		/// anything outside these nine values.
		/// </summary>
		public bool Has(TileType type) {
			switch (type) {
				case TileType.Forest:
					return true;
				case TileType.Rock:
					return true;
				case TileType.ToadPond:
					return true;
				case TileType.MushroomSwamp:
					return true;
				case TileType.PoppyField:
					return true;
				case TileType.CopperOre:
					return true;
				case TileType.Ruins:
					return true;
				case TileType.Plain:
					return true;
				case TileType.None:
					return false;
				default:
					throw new ArgumentOutOfRangeException(nameof(type), type, "not configured");
			}
		}

		/// <summary>
		/// These typed accessors let callers reach GetSpriteForWaterLevel without casting from
		/// IStyleTileGraphics.
		/// </summary>
		public SingleResourceGraphics Rock => rock;

		public SingleResourceGraphics CopperOre => copperOre;
	}
}
