using System;
using UniRx;

namespace RALVALOR.Core.Util.UniRx
{
    /// <summary>
    /// Holds what lives as long as the project context; disposed with it.
    /// </summary>
    public class ProjectDisposable : IDisposable
    {
        private static CompositeDisposable _disposables = new();

        public static void Add(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        public void Dispose()
        {
            _disposables.Dispose();
            _disposables = new CompositeDisposable();
        }
    }

    /// <summary>
    /// Holds what lives as long as the current scene; disposed when the scene context goes.
    /// </summary>
    public class SceneDisposable : IDisposable
    {
        private static CompositeDisposable _disposables = new();

        public static void Add(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        public void Dispose()
        {
            _disposables.Dispose();
            _disposables = new CompositeDisposable();
        }
    }
}
