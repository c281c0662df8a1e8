using System;
using Cysharp.Threading.Tasks;
using UniRx;

namespace RALVALOR.Core.Models.CutScenes.Intro
{
    public interface IIntroCutSceneService
    {
        /// <summary>
        /// Plays the intro cut scene: done when it was skipped or has ended.
        /// </summary>
        UniTask Play();

        void Skip();

        IObservable<Unit> OnIntroCutScenePlayedAsObservable();
    }
}
