/*
 * Hands out one shared VisualEffectFactory per prefab and creates each one lazily. The instances
 * of each factory go under a per-prefab child of a root object that survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.FX.VisualEffects {
	public class VisualEffectFactories {
		private readonly Transform _parent;
		private readonly IDictionary<int, VisualEffectFactory> _factories = new Dictionary<int, VisualEffectFactory>();

		[Inject]
		public VisualEffectFactories() {
			var go = new GameObject("VisualEffectFactories");
			Object.DontDestroyOnLoad(go);
			_parent = go.transform;
		}

		public VisualEffectFactory GetFactory(GameObject prefab) {
			// The cache is keyed by the prefab's instance ID, so a repeat call with the same
			// prefab returns the cached factory.
			if (_factories.TryGetValue(prefab.GetInstanceID(), out var factory)) return factory;

			var newParent = new GameObject(prefab.name) { transform = { parent = _parent } }.transform;
			factory = new VisualEffectFactory(prefab, newParent);
			_factories.Add(prefab.GetInstanceID(), factory);
			
			return factory;
		}
	}
}
