/*
 * Observes a VideoPlayer: it turns elapsed time into frame numbers, polls frame changes each
 * update and reports the end of playback.
 */
using System;
using UniRx;
using UnityEngine.Video;

namespace RALVALOR.Game.Unity {
    public static class VideoPlayerExtensions {
        /// <summary>
        /// The cast truncates toward zero, e.g. 2.51 s at 30 fps gives 75.3 and so frame 75.
        /// </summary>
        public static long ElapsedTimeToFrame(this VideoPlayer videoPlayer, float elapsedTimeInSeconds) =>
            (long)(elapsedTimeInSeconds * videoPlayer.frameRate);

        /// <summary>
        /// Polls the frame on every update and sends it only when it has changed.
        /// </summary>
        public static IObservable<long> OnFrameChangedAsObservable(this VideoPlayer videoPlayer) => Observable.EveryUpdate()
            .Select(_ => (long)videoPlayer.frame)
            .DistinctUntilChanged();

        public static IObservable<Unit> OnPlaybackEndedAsObservable(this VideoPlayer videoPlayer) => Observable.Create<Unit>(observer => {
            VideoPlayer.EventHandler loopPointReached = _ => observer.OnNext(Unit.Default);
            videoPlayer.loopPointReached += loopPointReached;
            return Disposable.Create(() => videoPlayer.loopPointReached -= loopPointReached);
        });
    }
}
