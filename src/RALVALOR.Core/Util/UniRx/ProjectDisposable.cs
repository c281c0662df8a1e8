using System;
using UniRx;

namespace RALVALOR.Core.Util.UniRx
{
    /// <summary>
    /// Holds the subscriptions that live as long as a context; they are disposed with the context's disposable.
    /// </summary>
    public abstract class ContextDisposable<TContext> : IDisposable where TContext : ContextDisposable<TContext>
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
    /// What lives as long as the project context.
    /// </summary>
    public class ProjectDisposable : ContextDisposable<ProjectDisposable>
    {
    }

    /// <summary>
    /// What lives as long as the current scene.
    /// </summary>
    public class SceneDisposable : ContextDisposable<SceneDisposable>
    {
    }
}
