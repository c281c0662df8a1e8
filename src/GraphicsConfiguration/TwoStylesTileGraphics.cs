/*
 * Holds the graphics for a tile type with two styles. Each style is a full TileTypeGraphics set,
 * reachable either by property or through GetFor with a TileStyle.
 */
using System;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[System.Serializable]
	public class TwoStylesTileGraphics : IStyleTileGraphics {
		[SerializeField]
		private TileTypeGraphics style1 = new TileTypeGraphics();

		[SerializeField]
		private TileTypeGraphics style2 = new TileTypeGraphics();

		public TileTypeGraphics Style1 => style1;

		public TileTypeGraphics Style2 => style2;

		public TileTypeGraphics GetFor(TileStyle style) {
			switch (style) {
				case TileStyle.Style1:
					return style1;
				case TileStyle.Style2:
					return style2;
				default:
					throw new ArgumentOutOfRangeException(nameof(style), style, "is not configured");
			}
		}

		/// <summary>
		/// Both known styles report true. Any value outside Style1 and Style2 throws, as it does in
		/// GetFor, so Has cannot be used to probe for an unknown style.
		/// </summary>
		public bool Has(TileStyle style) {
			switch (style) {
				case TileStyle.Style1:
					return true;
				case TileStyle.Style2:
					return true;
				default:
					throw new ArgumentOutOfRangeException(nameof(style), style, "is not configured");
			}
		}
	}
}
