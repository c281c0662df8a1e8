/*
 * Pairs an instantiated effect object with the first VisualEffect found on it or on its children,
 * and is built only through Create.
 */
using UnityEngine;
using UnityEngine.VFX;

namespace RALVALOR.Game.FX.VisualEffects {
	public class VisualEffectEntity {
		private VisualEffectEntity(GameObject gameObject, VisualEffect visualEffect) {
			GameObject = gameObject;
			VisualEffect = visualEffect;
		}

		public GameObject GameObject { get; }

		public VisualEffect VisualEffect { get; }

		public static VisualEffectEntity Create(GameObject prefab, Transform parent) {
			var gameObject = Object.Instantiate(prefab, parent);
			// Removes Unity's "(Clone)" suffix, so the instance keeps the prefab's name.
			gameObject.name = prefab.name;
			var visualEffect = gameObject.GetComponentInChildren<VisualEffect>();
			return new VisualEffectEntity(gameObject, visualEffect);
		}
	}
}
