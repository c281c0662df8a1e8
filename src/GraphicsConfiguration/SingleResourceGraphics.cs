/*
 * Adds four water-level sprites to the graphics of a single-style tile, so the tile type as a
 * whole has one resource look for each water level.
 */
using System;
using RALVALOR.Core.Models.Water;
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[System.Serializable]
	public class SingleResourceGraphics : OneStyleTileGraphics {
		[SerializeField]
		private Sprite noWaterSprite;

		[SerializeField]
		private Sprite lowWaterSprite;

		[SerializeField]
		private Sprite mediumWaterSprite;

		[SerializeField]
		private Sprite highWaterSprite;

		/// <summary>
		/// Works like the mapping in ResourceSpriteCollection, but there is only one sprite set and
		/// no variants; an unknown level throws.
		/// </summary>
		public Sprite GetSpriteForWaterLevel(WaterLevel waterLevel) {
			switch (waterLevel) {
				case WaterLevel.None:
					return noWaterSprite;
				case WaterLevel.Low:
					return lowWaterSprite;
				case WaterLevel.Medium:
					return mediumWaterSprite;
				case WaterLevel.High:
					return highWaterSprite;
				default:
					throw new ArgumentOutOfRangeException(nameof(waterLevel), waterLevel, "not configured");
			}
		}
	}
}
