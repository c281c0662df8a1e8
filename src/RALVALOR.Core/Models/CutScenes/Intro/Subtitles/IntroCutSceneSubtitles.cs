using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.CutScenes;
using UnityEngine;

namespace RALVALOR.Core.Models.CutScenes.Intro.Subtitles
{
    /// <summary>
    /// When the subtitles of the intro cut scene show (in seconds): after the pauses before the video and before
    /// the first subtitle, each shot's subtitle for its duration, then its pause before the next one.
    /// </summary>
    [Serializable]
    public class IntroCutSceneSubtitles
    {
        [SerializeField] private float pauseBeforeVideoStarts;
        [SerializeField] private float initialPause;
        [SerializeField] private float fadeInDuration;
        [SerializeField] private float fadeOutDuration;
        [SerializeField] private List<IntroCutSceneShotSubtitle> shots = new();

        public float PauseBeforeVideoStarts => pauseBeforeVideoStarts;

        public float InitialPause => initialPause;

        public float FadeInDuration => fadeInDuration;

        public float FadeOutDuration => fadeOutDuration;

        public float GetDurationForShot(IntroCutSceneShot shot) => Find(shot).Duration;

        public float GetPauseInBetweenForShot(IntroCutSceneShot shot) => Find(shot).PauseInBetween;

        private IntroCutSceneShotSubtitle Find(IntroCutSceneShot shot) => shots.First(subtitle => subtitle.Shot == shot);
    }
}
