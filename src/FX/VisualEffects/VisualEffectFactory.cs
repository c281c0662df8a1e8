/*
 * Pools instances of one effect prefab. Spawn takes an instance from the pool, moves it into place
 * and returns its VisualEffect. A fire-and-forget timer then hands the instance back to the pool
 * once its lifetime has passed.
 */
using Cysharp.Threading.Tasks;
using RALVALOR.Game.Util;
using UnityEngine;
using UnityEngine.Pool;
using UnityEngine.VFX;

namespace RALVALOR.Game.FX.VisualEffects {
	public class VisualEffectFactory {
		private readonly IObjectPool<VisualEffectEntity> _objectPool;

		public VisualEffectFactory(GameObject prefab, Transform parent) {
			// Get reactivates the object and calls Play. Release only deactivates it, so an
			// instance that is reused keeps its object and its parent.
			_objectPool = new ObjectPool<VisualEffectEntity>(() => VisualEffectEntity.Create(prefab, parent),
				entity => {
					entity.GameObject.SetActive(true);
					entity.VisualEffect.Play();
				},
				visualEffect => {
					visualEffect.GameObject.SetActive(false);
				});
		}

		public VisualEffect Spawn(Vector3 position, float lifetimeInSeconds) {
			var entity = _objectPool.Get();
			entity.GameObject.transform.position = position;

			// Forget starts the timer without awaiting it, so Spawn returns at once.
			ReleaseDelayed(entity, lifetimeInSeconds).Forget();

			return entity.VisualEffect;
		}

		private async UniTask ReleaseDelayed(VisualEffectEntity visualEffect, float lifetimeInSeconds) {
			// The true argument ignores the time scale, so effects expire on real time even when
			// the game is paused or slowed.
			await UniTask.WaitForSeconds(lifetimeInSeconds, true, PlayerLoopTiming.Update);

			// In the editor this skips the release of an object that has already been destroyed.
			if (Application.isEditor && visualEffect.GameObject.IsDestroyed()) return;

			_objectPool.Release(visualEffect);
		}
	}
}
