/*
 * Holds the graphics for a tile type that has only one visual style. GetFor returns that single
 * set for Style1.
 */
using System;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[System.Serializable]
	public class OneStyleTileGraphics : IStyleTileGraphics {
		[SerializeField]
		private TileTypeGraphics style1 = new TileTypeGraphics();

		public TileTypeGraphics GetFor(TileStyle style) {
			switch (style) {
				case TileStyle.Style1:
					return style1;
				default:
					throw new ArgumentOutOfRangeException(nameof(style), style, "is not configured");
			}
		}

		public bool Has(TileStyle style) {
			switch (style) {
				case TileStyle.Style1:
					return true;
				case TileStyle.Style2:
					// Style2 answers false here, so a caller can check Has first, because GetFor
					// would throw for Style2.
					return false;
				default:
					throw new ArgumentOutOfRangeException(nameof(style), style, "is not configured");
			}
		}
	}
}
