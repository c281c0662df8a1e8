/*
 * Holds all inspector-set art for one tile type in one style: a mesh texture, underground sprite
 * variants, decorations, macro-tile sprites for each size, and resource variants. Each resource
 * lookup takes an integer id and picks a variant by the id's absolute value modulo the number of
 * variants. The same id therefore always gets the same variant, and each id-based getter reads
 * from that one variant.
 */
using System;
using RALVALOR.Core.Models.MacroTiles;
using RALVALOR.Core.Models.TileDecorations;
using RALVALOR.Core.Models.Water;
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[System.Serializable]
	public class TileTypeGraphics {
		[SerializeField]
		private Texture2D meshTexture;

		[SerializeField]
		private Sprite[] undergroundSpritesVariants;

		[SerializeField]
		private int undergroundSpriteSortOrder;

		[SerializeField]
		private TileTypeDecorationGraphicsSettings decorations;

		[Header("Macro Tiles")]
		[SerializeField]
		private Sprite[] smallMacroTiles;

		[SerializeField]
		private Sprite[] mediumMacroTiles;

		[SerializeField]
		private Sprite[] mediumTriangleMacroTiles;

		[SerializeField]
		private Sprite[] largeMacroTiles;

		[SerializeField]
		private Sprite[] hugeMacroTiles;

		[SerializeField]
		private Sprite[] enormousMacroTiles;

		[Header("Resources")]
		[SerializeField]
		private ResourceSpriteCollection[] resourceSprites;

		[SerializeField]
		private Sprite resourceIcon;

		public Sprite[] UndergroundSpritesVariants => undergroundSpritesVariants;

		public int UndergroundSpriteSortOrder => undergroundSpriteSortOrder;

		public TileTypeDecorationGraphicsSettings Decorations => decorations;

		public Sprite ResourceIcon => resourceIcon;

		public Texture2D MeshTexture => meshTexture;

		/// <summary>
		/// Returns the whole sprite array for a size. An array left unset in the inspector comes
		/// back empty, and an unknown size throws.
		/// </summary>
		public Sprite[] GetMacroTilesFor(MacroTileSize size) {
			switch (size) {
				case MacroTileSize.Enormous:
					return enormousMacroTiles;
				case MacroTileSize.Huge:
					return hugeMacroTiles;
				case MacroTileSize.Large:
					return largeMacroTiles;
				// LargeRoad has no array of its own and reuses the medium macro-tile sprites.
				case MacroTileSize.LargeRoad:
					return mediumMacroTiles;
				case MacroTileSize.Medium:
					return mediumMacroTiles;
				case MacroTileSize.MediumTriangle:
					return mediumTriangleMacroTiles;
				case MacroTileSize.Small:
					return smallMacroTiles;
				default:
					throw new ArgumentOutOfRangeException(nameof(size), size, null);
			}
		}

		public Sprite GetResourceSprite(int uniqueId, WaterLevel waterLevel) {
			// With 3 variants, id 7 and id −7 both give index 1. An empty resourceSprites array
			// throws DivideByZeroException, and Math.Abs throws OverflowException for
			// int.MinValue.
			var index = Math.Abs(uniqueId) % resourceSprites.Length;
			return resourceSprites[index].GetSpriteForWaterLevel(waterLevel);
		}

		/// <summary>
		/// Uses the same index rule, so the dead sprite comes from the same variant as the living
		/// sprites.
		/// </summary>
		public Sprite GetDeadVersion(int uniqueId) {
			var index = Math.Abs(uniqueId) % resourceSprites.Length;

			return resourceSprites[index].DeadVersion;
		}

		/// <summary>
		/// The interaction-effect getters below use the same index, so the flag, the prefab, the Y
		/// offset and the duration all come from one variant.
		/// </summary>
		public bool HasInteractionVisualEffect(int uniqueId) {
			var index = Math.Abs(uniqueId) % resourceSprites.Length;
			return resourceSprites[index].HasResourceInteractionVisualEffect;
		}

		public GameObject GetResourceInteractionVisualEffect(int uniqueId) {
			var index = Math.Abs(uniqueId) % resourceSprites.Length;
			return resourceSprites[index].ResourceInteractionVisualEffect;
		}

		public float GetInteractionVisualEffectYOffset(int uniqueId) {
			var index = Math.Abs(uniqueId) % resourceSprites.Length;
			return resourceSprites[index].ResourceInteractionVisualEffectYOffset;
		}

		public float GetInteractionVisualEffectDuration(int uniqueId) {
			var index = Math.Abs(uniqueId) % resourceSprites.Length;
			return resourceSprites[index].ResourceInteractionVisualEffectDuration;
		}

		/// <summary>
		/// The shadow flag and the shadow object also come from the id's variant. The object is
		/// returned even when the flag is false.
		/// </summary>
		public bool HasShadowObject(int uniqueId) {
			var index = Math.Abs(uniqueId) % resourceSprites.Length;
			return resourceSprites[index].HasShadowObject;
		}

		public GameObject GetShadowObject(int uniqueId) {
			var index = Math.Abs(uniqueId) % resourceSprites.Length;
			return resourceSprites[index].ShadowObject;
		}
	}
}
