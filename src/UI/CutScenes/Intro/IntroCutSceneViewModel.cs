/*
 * Drives the intro cutscene: construction turns the subtitle timing data into a frame range per
 * shot and starts the video. Frame-change events from the player are matched against those ranges
 * to give the localized subtitle text and a fade-in/fade-out opacity. Skipping, by button or at
 * playback end, removes the player, tells the service, closes the UI and shows the cursor; cursor
 * visibility and the skip button's "onload" class follow mouse movement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.CutScenes;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.CutScenes.Intro;
using RALVALOR.Core.Models.CutScenes.Intro.Subtitles;
using RALVALOR.Core.Util;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using UnityEngine.Video;

namespace RALVALOR.Game.UI.CutScenes.Intro
{
    public class IntroCutSceneViewModel
    {
        private readonly IIntroCutSceneService _service;
        private readonly IntroCutSceneSubtitles _subtitles;
        private readonly IntroCutScenePlayer _player;
        private readonly Action _closeUiAction;
        private Dictionary<IntroCutSceneShot, Vector2Int> _subtitlesTimeline;
        private readonly MouseMovementTracker _mouseMovementTracker = new(35);

        private static readonly LocaKey SkipLocaKey = new(StaticLocaTables.UI, "skip");

        public IntroCutSceneViewModel(IIntroCutSceneService service, IntroCutSceneSubtitles subtitles, IntroCutScenePlayer player, Action closeUiAction)
        {
            _service = service;
            _subtitles = subtitles;
            _player = player;
            _closeUiAction = closeUiAction;

            InitializeSubtitlesTimeline();

            _player.PlayVideo();
        }

        /// <summary>
        /// Lays the shots end to end in enum order after both leading pauses: a shot's duration is
        /// its subtitle span, then its pause runs before the next shot. For example, pauses of 1 s
        /// and 0.5 s start the first shot at 1.5 s; a 4 s duration ends it at 5.5 s, and a 1 s gap
        /// starts the next at 6.5 s.
        /// </summary>
        private void InitializeSubtitlesTimeline()
        {
            _subtitlesTimeline = new Dictionary<IntroCutSceneShot, Vector2Int>();
            var shots = Enums.GetValues<IntroCutSceneShot>().ToList();
            var currentTime = _subtitles.PauseBeforeVideoStarts + _subtitles.InitialPause;

            foreach (var shot in shots)
            {
                var startFrame = _player.VideoPlayer.ElapsedTimeToFrame(currentTime);
                currentTime += _subtitles.GetDurationForShot(shot);
                var endFrame = _player.VideoPlayer.ElapsedTimeToFrame(currentTime);
                currentTime += _subtitles.GetPauseInBetweenForShot(shot);

                // Frames inside a pause fall in no range.
                _subtitlesTimeline[shot] = new Vector2Int((int)startFrame, (int)endFrame);
            }
        }

        public IDisposable SkipOnPlaybackEnded()
        {
            return _player.VideoPlayer.OnPlaybackEndedAsObservable().Subscribe(_ => SkipWithoutSound());
        }

        /// <summary>
        /// Returns the first shot whose inclusive range holds the frame, paired with that frame, or
        /// null during pauses and outside all shots.
        /// </summary>
        private Tuple<long, KeyValuePair<IntroCutSceneShot, Vector2Int>> GetSubtitleTimelineItem(long frame)
        {
            foreach (var itemInTimeline in _subtitlesTimeline)
            {
                if (frame >= itemInTimeline.Value.x && frame <= itemInTimeline.Value.y)
                {
                    return Tuple.Create(frame, itemInTimeline);
                }
            }

            return null;
        }

        /// <summary>
        /// Nulls are filtered out, so during pauses the last text stays; before any match the text
        /// is empty.
        /// </summary>
        public IObservable<string> SubtitlesText => _player.VideoPlayer
            .OnFrameChangedAsObservable()
            .Select(GetSubtitleTimelineItem)
            .Where(tuple => tuple != null)
            .Select(tuple => tuple.Item2.Key)
            .Select(shot => shot.ToSubtitleLocaKey().Localize()).StartWith(string.Empty);

        /// <summary>
        /// Opacity likewise keeps its last value during pauses and starts at 0.
        /// </summary>
        public IObservable<float> SubtitlesOpacity => _player.VideoPlayer
            .OnFrameChangedAsObservable()
            .Select(GetSubtitleTimelineItem)
            .Where(tuple => tuple != null)
            .Select(tuple => GetSubtitleOpacity(tuple.Item1, tuple.Item2)).StartWith(0f);

        /// <summary>
        /// Ramps linearly from 0 at the start frame to 1 after the fade-in, holds 1, then falls to
        /// 0 at the end frame. Example: for range 100–200 with both fades converting to 10 frames,
        /// frame 105 gives 0.5, 150 gives 1 and 195 gives 0.5. A fade of zero frames never divides
        /// by zero, because the range check keeps the frame between start and end.
        /// </summary>
        private float GetSubtitleOpacity(long frame, KeyValuePair<IntroCutSceneShot, Vector2Int> keyValuePair)
        {
            var timings = keyValuePair.Value;
            float fadeInFrameStart = timings.x + _player.VideoPlayer.ElapsedTimeToFrame(_subtitles.FadeInDuration);
            float fadeOutFrameStart = timings.y - _player.VideoPlayer.ElapsedTimeToFrame(_subtitles.FadeOutDuration);

            if (frame < fadeInFrameStart)
            {
                return (frame - timings.x) / (fadeInFrameStart - timings.x);
            }

            if (frame <= fadeOutFrameStart)
            {
                return 1f;
            }

            return 1f - (frame - fadeOutFrameStart) / (timings.y - fadeOutFrameStart);
        }

        public string SkipLabel => SkipLocaKey.Localize();

        /// <summary>
        /// Plays a sound event, then runs the same teardown used when playback ends.
        /// </summary>
        public void Skip()
        {
            FabricEventManager.PostEvent(FabricEventName.BuildingPlaced);
            SkipWithoutSound();
        }

        private void SkipWithoutSound()
        {
            _player.Remove();
            _service.Skip();
            _closeUiAction();

            // The view hides the cursor while the mouse is still, so it is shown again on exit.
            Cursor.visible = true;
        }

        /// <summary>
        /// DistinctUntilChanged sets the cursor only when the moved state flips.
        /// </summary>
        public IObservable<bool> CursorVisible => _mouseMovementTracker.MouseMoved.DistinctUntilChanged();

        /// <summary>
        /// Emits ("onload", moved) each time the moved state changes; the view hands it to the skip
        /// button's class binding.
        /// </summary>
        public IObservable<Tuple<string, bool>> SkipButtonOnloadClassName =>
            _mouseMovementTracker
                .MouseMoved
                .DistinctUntilChanged()
                .Select(moved => Tuple.Create("onload", moved));
    }
}
