/*
 * Groups the colors used by tile UI: a list of lighting colors, plus tints for a building's area
 * and for whether it can or cannot be placed, each with a highlight variant.
 */
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[System.Serializable]
	public class TileUiGraphics {
		[SerializeField]
		private LightingGraphics lighting = new LightingGraphics();

		[SerializeField]
		private BuildingGraphics building = new BuildingGraphics();

		public LightingGraphics Lighting => lighting;

		public BuildingGraphics Building => building;

		[System.Serializable]
		public class LightingGraphics {
			[SerializeField]
			private Color[] colors;

			public Color[] Colors => colors;
		}

		[System.Serializable]
		public class BuildingGraphics {
			[SerializeField]
			private Color areaColor;

			[SerializeField]
			private Color canBePlacedColor;

			[SerializeField]
			private Color canNotBePlacedColor;

			/// <summary>
			/// The highlight colors are kept apart from the plain placement colors, which gives two
			/// tints for each placement state.
			/// </summary>
			[SerializeField]
			private Color canBePlacedHighlightColor;

			[SerializeField]
			private Color canNotBePlacedHighlightColor;

			/// <summary>
			/// Alpha applied to the building being placed; it is 0.5 unless changed in the
			/// inspector.
			/// </summary>
			[SerializeField]
			private float buildingToPlaceAlpha = 0.5f;

			public Color AreaColor => areaColor;

			public Color CanBePlacedColor => canBePlacedColor;

			public Color CanNotBePlacedColor => canNotBePlacedColor;

			public Color CanBePlacedHighlightColor => canBePlacedHighlightColor;

			public Color CanNotBePlacedHighlightColor => canNotBePlacedHighlightColor;

			public float BuildingToPlaceAlpha => buildingToPlaceAlpha;
		}
	}
}
