/*
 * A disposable that invokes the action supplied at construction each time Dispose is called.
 */
using System;

namespace RALVALOR.Game.Util
{
  public class ActionDisposable : IDisposable
  {
    private readonly Action _disposeAction;

    public ActionDisposable(Action disposeAction)
    {
      _disposeAction = disposeAction;
    }

    public void Dispose()
    {
      _disposeAction.Invoke();
    }
  }
}
