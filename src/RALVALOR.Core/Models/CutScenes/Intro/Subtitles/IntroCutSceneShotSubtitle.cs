/*
 * One shot's subtitle timing, set in the editor: which shot it belongs to, how long the subtitle
 * shows and the pause before the next one.
 */
using System;
using RALVALOR.Core.CutScenes;
using UnityEngine;

namespace RALVALOR.Core.Models.CutScenes.Intro.Subtitles
{
    [Serializable]
    public class IntroCutSceneShotSubtitle
    {
        [SerializeField] private IntroCutSceneShot shot;
        [SerializeField] private float duration;
        [SerializeField] private float pauseInBetween;

        public IntroCutSceneShot Shot => shot;

        public float Duration => duration;

        public float PauseInBetween => pauseInBetween;
    }
}
