using System;
using Cysharp.Threading.Tasks;
using UniRx;

namespace RALVALOR.Core.Models.CutScenes.Intro
{
    /// <summary>
    /// The intro cut scene before a new run: the view plays it when asked and skips it (also when it ends).
    /// </summary>
    public class IntroCutSceneService : IIntroCutSceneService
    {
        private readonly Subject<Unit> _played = new();
        private UniTaskCompletionSource _playing;

        public UniTask Play()
        {
            _playing = new UniTaskCompletionSource();
            _played.OnNext(Unit.Default);
            return _playing.Task;
        }

        public void Skip()
        {
            _playing?.TrySetResult();
        }

        public IObservable<Unit> OnIntroCutScenePlayedAsObservable() => _played;
    }
}
