/*
 * Makes a sprite blink on and off at random intervals. Start hides the SpriteRenderer and starts
 * the first DOTween sequence. Each sequence shows the sprite after a random dark time and hides it
 * after a random visible time. Its OnComplete builds the next sequence with newly drawn times, and
 * OnDestroy kills the running sequence.
 */
using DG.Tweening;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Game.Util;
using UnityEngine;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.UI.MainMenu
{
	public class EyesBlinkEffect : MonoBehaviour
	{
		[SerializeField] private float timeInDarkMin;
		[SerializeField] private float timeInDarkMax;
		[SerializeField] private float timeVisibleMin;
		[SerializeField] private float timeVisibleMax;

		private DG.Tweening.Sequence _sequence;
		private SpriteRenderer        _spriteRenderer;
		
		private void Start()
		{
			_spriteRenderer = GetComponent<SpriteRenderer>();
			_spriteRenderer.enabled = false;
			StartSequence();
		}

		private void StartSequence()
		{
			_sequence?.Kill();
			float waitTimeInDark = Random.NonDeterministicRange(timeInDarkMin, timeInDarkMax);
			float waitTimeVisible  = Random.NonDeterministicRange(timeVisibleMin, timeVisibleMax);
			
			// Both callbacks sit at absolute positions on the timeline. With a dark time of 2 s
			// and a visible time of 0.5 s, the sprite shows at 2 s and hides at 2.5 s, which is
			// where the sequence ends.
			_sequence = DG.Tweening.DOTween.Sequence()
			                              .InsertCallback(waitTimeInDark, () => _spriteRenderer.enabled = true)
			                              .InsertCallback(waitTimeInDark + waitTimeVisible, () => _spriteRenderer.enabled = false)
			                              .OnComplete(() => { if (!gameObject.IsDestroyed()) StartSequence(); });
			_sequence.Play();
		}

		private void OnDestroy()
		{
			_sequence?.Kill();
		}
	}
}
