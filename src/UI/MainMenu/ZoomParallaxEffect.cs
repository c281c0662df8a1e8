/*
 * Runs an endless zoom on the GameObject's transform. After initialWaitTime it scales to zoom over
 * moveTime, waits turnaroundWaitTime, scales back to 1 over moveTime, and then restarts once the
 * sequence completes.
 */
namespace RALVALOR.Game.UI.MainMenu
{
    using DG.Tweening;
    using Util;
    using UnityEngine;

    public class ZoomParallaxEffect : MonoBehaviour
    {
        [SerializeField]
        private float zoom;

        [SerializeField]
        private float initialWaitTime;

        [SerializeField]
        private float moveTime;

        [SerializeField]
        private float turnaroundWaitTime;

        private Sequence _sequence;

        private void Start()
        {
            StartSequence();
        }

        private void StartSequence()
        {
            // Any previous sequence is killed before it is replaced. On the first call the field
            // is null, hence the null-conditional.
            _sequence?.Kill();
            _sequence = DOTween.Sequence();

            // The sequence is rebuilt on each loop, so initialWaitTime is waited again before
            // every zoom.
            _sequence.AppendInterval(initialWaitTime);

            _sequence.Append(gameObject.transform.DOScale(zoom, moveTime)
                .SetEase(Ease.InOutSine));
            _sequence.AppendInterval(turnaroundWaitTime);

            _sequence.Append(gameObject.transform.DOScale(1f, moveTime).SetEase(Ease.InOutSine));
            _sequence.OnComplete(() =>
            {
                // The restart is skipped if the object has been destroyed, so no new tween targets
                // a destroyed transform.
                if (!gameObject.IsDestroyed())
                {
                    StartSequence();
                }
            });

            _sequence.Play();
        }

        private void OnDestroy()
        {
            // Killing the sequence stops its tweens. DOTween's Kill does not fire OnComplete by
            // default, so no restart follows.
            _sequence.Kill();
        }
    }
}
