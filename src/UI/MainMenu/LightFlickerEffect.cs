/*
 * Drives a Light's intensity. Start sets the intensity to 0, and the first sequence ramps it up to
 * igniteIntensity over igniteDuration. Every sequence then waits a random calm time and flickers
 * up to a random high value and down to a random low value. Each OnComplete builds the next
 * sequence with freshly drawn values, and OnDestroy kills the running one.
 */
using DG.Tweening;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Game.Util;
using UnityEngine;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.UI.MainMenu
{
	public class LightFlickerEffect : MonoBehaviour
	{
		[SerializeField] private Light lightToFlicker;
		[SerializeField] private float igniteDuration;
		[SerializeField] private float igniteIntensity;
		[SerializeField] private float lowIntensityMin;
		[SerializeField] private float lowIntensityMax;
		[SerializeField] private float highIntensityMin;
		[SerializeField] private float highIntensityMax;
		[SerializeField] private float flickerDurationMin;
		[SerializeField] private float flickerDurationMax;
		[SerializeField] private float nonFlickerDurationMin;
		[SerializeField] private float nonFlickerDurationMax;

		private DG.Tweening.Sequence _sequence;
		
		/// <summary>
		/// This is true only until the first sequence is built, so the ignite ramp plays once per
		/// component lifetime.
		/// </summary>
		private bool _isIgnite = true;
		
		private void Start()
		{
			lightToFlicker.intensity = 0;
			StartSequence();
		}

		private void StartSequence()
		{
			float nonFlickerDuration = Random.NonDeterministicRange(nonFlickerDurationMin, nonFlickerDurationMax);
			float flickerDuration  = Random.NonDeterministicRange(flickerDurationMin, flickerDurationMax);
			float lowIntensity     = Random.NonDeterministicRange(lowIntensityMin, lowIntensityMax);
			float highIntensity    = Random.NonDeterministicRange(highIntensityMin, highIntensityMax);

			_sequence?.Kill();
			_sequence = DG.Tweening.DOTween.Sequence();
			if (_isIgnite)
			{
				_sequence.Append(lightToFlicker
				                 .DOIntensity(igniteIntensity, igniteDuration)
				                 .SetEase(DG.Tweening.Ease.InQuad));
				_isIgnite = false;
			}

			// The flicker time is split evenly between the rise and the fall. A drawn
			// flickerDuration of 0.4 s gives 0.2 s up to highIntensity and 0.2 s down to
			// lowIntensity. The next cycle starts from that low value.
			_sequence
				.AppendInterval(nonFlickerDuration)
				.Append(lightToFlicker
				        .DOIntensity(highIntensity, flickerDuration / 2)
				        .SetEase(DG.Tweening.Ease.OutBounce))
				.Append(lightToFlicker
				        .DOIntensity(lowIntensity, flickerDuration / 2)
				        .SetEase(DG.Tweening.Ease.InBounce))
				.OnComplete(() => { if (!gameObject.IsDestroyed()) StartSequence(); });
			_sequence.Play();
		}

		private void OnDestroy()
		{
			_sequence?.Kill();
		}
	}
}
