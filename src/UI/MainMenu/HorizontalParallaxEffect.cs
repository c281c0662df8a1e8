/*
 * Moves the object back and forth along its local X axis without end. After initialWaitTime it
 * eases to horizontalDiff over moveTime, waits turnaroundWaitTime and eases back to 0. OnComplete
 * then starts an identical sequence, and OnDestroy kills the running one.
 */
using DG.Tweening;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.UI.MainMenu
{
	public class HorizontalParallaxEffect : MonoBehaviour
	{
		[SerializeField] private float horizontalDiff;
		[SerializeField] private float initialWaitTime;
		[SerializeField] private float moveTime;
		[SerializeField] private float turnaroundWaitTime;

		private DG.Tweening.Sequence _sequence;
		
		private void Start()
		{
			StartSequence();
		}

		private void StartSequence()
		{
			_sequence?.Kill();
			// The move targets are absolute local X values rather than offsets, so the object
			// swings between 0 and horizontalDiff whatever local X it started at.
			_sequence = DG.Tweening.DOTween.Sequence()
			                              .AppendInterval(initialWaitTime)
			                              .Append(gameObject.transform.DOLocalMoveX(horizontalDiff, moveTime)
			                                              .SetEase(DG.Tweening.Ease.InOutSine))
			                              .AppendInterval(turnaroundWaitTime)
			                              .Append(gameObject.transform.DOLocalMoveX(0, moveTime)
			                                              .SetEase(DG.Tweening.Ease.InOutSine))
			                              .OnComplete(() => { if (!gameObject.IsDestroyed()) StartSequence(); });
			_sequence.Play();
		}

		private void OnDestroy()
		{
			_sequence?.Kill();
		}
	}
}
