/*
 * Binds uGUI buttons, selectables, images, game objects, text and canvas groups to observables or
 * actions, and each binding returns an IDisposable that ends it. Observable bindings go through
 * SmartObserveOnMainThread before they touch Unity objects.
 */
using System;
using DG.Tweening;
using RALVALOR.Core.Util.UniRx;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace RALVALOR.Game.Util.UGUI
{
  public static class UGUIExtensions
  {
    private const float AlphaFadeDuration = 0.3f;

    public static IDisposable BindAction(this Button button, Action action)
    {
      // The listener is kept so that the same delegate instance is removed on disposal.
      UnityAction listener = action.Invoke;
      button.onClick.AddListener(listener);
      return Disposable.Create(() => button.onClick.RemoveListener(listener));
    }

    public static IDisposable Bind(this Button button, Func<IDisposable> action)
    {
      var disposables = new CompositeDisposable();
      // Each click runs action and keeps what it returns in the composite with the click listener,
      // so disposing the result removes the listener and disposes everything the clicks returned.
      button.BindAction(() => action().AddTo(disposables)).AddTo(disposables);
      return disposables;
    }

    public static IDisposable BindInteractable(this Selectable selectable, IObservable<bool> interactable)
    {
      return interactable.SmartObserveOnMainThread().Subscribe(value => selectable.interactable = value);
    }

    public static IDisposable BindEnabledDisabledImage(this Button button, IObservable<bool> enabled, Sprite disabledSprite, Sprite enabledSprite)
    {
      return enabled.SmartObserveOnMainThread().Subscribe(value => button.image.sprite = value ? enabledSprite : disabledSprite);
    }

    /// <summary>
    /// Keeps the game object of the component active while the observable is true (while it is false with setFalse).
    /// </summary>
    public static IDisposable BindActive(this Component component, IObservable<bool> active, bool setFalse = false)
    {
      return active.SmartObserveOnMainThread().Subscribe(value => component.gameObject.SetActive(value != setFalse));
    }

    public static IDisposable BindText(this TMP_Text text, IObservable<string> value)
    {
      return value.SmartObserveOnMainThread().Subscribe(newText => text.text = newText);
    }

    public static IDisposable BindAlphaFade(this CanvasGroup canvasGroup, IObservable<float> alpha)
    {
      Tween fade = null;
      return new CompositeDisposable(
        alpha.SmartObserveOnMainThread().Subscribe(value =>
        {
          // Killing the running fade lets the new one start from the alpha reached so far, so the
          // two fades do not run against each other.
          fade?.Kill();
          // SetUpdate(true) runs the fade independent of Time.timeScale, so it still plays while
          // time is scaled down or stopped.
          fade = canvasGroup.DOFadeAlpha(value, AlphaFadeDuration).SetUpdate(true);
        }),
        Disposable.Create(() => fade?.Kill()));
    }

    public static IDisposable BindEnabled(this CanvasGroup canvasGroup, IObservable<bool> enabled)
    {
      return enabled.SmartObserveOnMainThread().Subscribe(value =>
      {
        // Both flags follow the value, so while the group is disabled it ignores input and clicks
        // pass through it to what lies behind.
        canvasGroup.interactable = value;
        canvasGroup.blocksRaycasts = value;
      });
    }
  }
}
