/*
 * Makes a light's intensity swing above and below a settable target on a sine wave, and the wave's
 * phase advances each frame at a randomly jittered rate.
 */
using UnityEngine;

namespace RALVALOR.Game.FX {
	public class FXLightFlicker : MonoBehaviour {
		[SerializeField]
		private Light lightToFlicker;

		[SerializeField]
		private float flickerIntensity = 0.2f;

		[SerializeField]
		private float flickersPerSecond = 3;

		[SerializeField]
		private float speedRandomness = 1f;

		[SerializeField]
		private float targetIntensity = 3f;

		private float _time;

		public float TargetIntensity {
			set => targetIntensity = value;
			get => targetIntensity;
		}

		private void Update() {
			// The phase step is deltaTime × π × (1 − r), with r drawn from ±speedRandomness; at
			// the default of 1 the factor spans 0 to 2.
			_time += Time.deltaTime * (1f - Random.Range(-speedRandomness, speedRandomness)) * Mathf.PI;
			// Leaves the light alone while the target is 0 and the intensity already reads 0.
			if (targetIntensity == 0.0 && lightToFlicker.intensity == 0) return;

			lightToFlicker.intensity = targetIntensity + (Mathf.Sin(_time * flickersPerSecond) * flickerIntensity);
		}
	}
}
