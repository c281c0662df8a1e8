/*
 * Holds the inspector data for one visual variant of a resource: a sprite for each water level, a
 * dead sprite, an optional shadow object and an optional interaction effect.
 */
using System;
using NaughtyAttributes;
using RALVALOR.Core.Models.Water;
using UnityEngine;

namespace RALVALOR.Game.GraphicsConfiguration {
	[Serializable]
	public class ResourceSpriteCollection {
		[Header("Shadow Object")]
		[SerializeField]
		private bool hasShadowObject;

		/// <summary>
		/// ShowIf and AllowNesting affect only the inspector, and AllowNesting lets ShowIf work
		/// inside this nested class. The getter returns the stored object whatever the flag says.
		/// </summary>
		[ShowIf(nameof(hasShadowObject))]
		[AllowNesting]
		[SerializeField]
		private GameObject shadowObject;

		[Header("Water Sprites")]
		[SerializeField]
		private Sprite noWaterSprite;

		[SerializeField]
		private Sprite lowWaterSprite;

		[SerializeField]
		private Sprite mediumWaterSprite;

		[SerializeField]
		private Sprite highWaterSprite;

		[Header("Alternative Sprites")]
		[SerializeField]
		private Sprite deadVersion;

		[Header("Interaction Visual Effect")]
		[SerializeField]
		private bool hasResourceInteractionVisualEffect;

		[SerializeField]
		[ShowIf(nameof(hasResourceInteractionVisualEffect))]
		[AllowNesting]
		private GameObject resourceInteractionVisualEffect;

		/// <summary>
		/// The duration and the Y offset below stay 0 unless they are set in the inspector, and
		/// their getters return them unchanged.
		/// </summary>
		[SerializeField]
		[ShowIf(nameof(hasResourceInteractionVisualEffect))]
		[AllowNesting]
		private float resourceInteractionVisualEffectDuration;

		[SerializeField]
		[ShowIf(nameof(hasResourceInteractionVisualEffect))]
		[AllowNesting]
		private float resourceInteractionVisualEffectYOffset;

		/// <summary>
		/// Maps each of the four water levels to its own sprite. An unassigned sprite comes back as
		/// null, and any other value throws ArgumentOutOfRangeException.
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
					throw new ArgumentOutOfRangeException(nameof(waterLevel), waterLevel, null);
			}
		}

		public bool HasShadowObject => hasShadowObject;

		public GameObject ShadowObject => shadowObject;

		public Sprite DeadVersion => deadVersion;

		public bool HasResourceInteractionVisualEffect => hasResourceInteractionVisualEffect;

		public GameObject ResourceInteractionVisualEffect => resourceInteractionVisualEffect;

		public float ResourceInteractionVisualEffectDuration => resourceInteractionVisualEffectDuration;

		public float ResourceInteractionVisualEffectYOffset => resourceInteractionVisualEffectYOffset;
	}
}
