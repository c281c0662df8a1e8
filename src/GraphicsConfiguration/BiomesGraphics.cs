/*
 * Maps a biome to its graphics set. Only Fertile is configured, and any other biome throws
 * ArgumentOutOfRangeException.
 */
using System;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[System.Serializable]
	public class BiomesGraphics {
		[SerializeField]
		private BiomeGraphics fertile = new BiomeGraphics();

		public BiomeGraphics GetFor(Biome biome) {
			switch (biome) {
				case Biome.Fertile:
					return fertile;
				default:
					throw new ArgumentOutOfRangeException(nameof(biome), biome, "is not configured");
			}
		}
	}
}
