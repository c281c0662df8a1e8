/*
 * Returns the water sprite array for a level; only Low, Medium and High have arrays.
 */
using System;
using RALVALOR.Core.Models.Water;
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[System.Serializable]
	public class WaterGraphics {
		[SerializeField]
		private Sprite[] lowWater;

		[SerializeField]
		private Sprite[] mediumWater;

		[SerializeField]
		private Sprite[] highWater;

		public Sprite[] GetSpritesForLevel(WaterLevel waterLevel) {
			switch (waterLevel) {
				case WaterLevel.Low:
					return lowWater;
				case WaterLevel.Medium:
					return mediumWater;
				case WaterLevel.High:
					return highWater;
				default:
					// WaterLevel.None has no sprites here and ends up in this throw, so a caller
					// has to leave dry tiles out before calling.
					throw new ArgumentOutOfRangeException(nameof(waterLevel), waterLevel, "is not configured");
			}
		}
	}
}
