/*
 * Creates a view of type T by cloning the visual tree asset, casting the clone with As<T>, and
 * injecting the clone's dependencies through the container. It then runs five initializers on the
 * template root, covering transitions, right-click, hover and scroll sounds, and padding-issue
 * detection. The disposable from each one is tied to the view.
 */
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Factories
{
  public class ViewFactory<T> : IFactory<T>
    where T : IView, new()
  {
    private readonly DiContainer _container;
    private readonly VisualTreeAsset _visualTreeAsset;

    [Inject]
    public ViewFactory(DiContainer container, VisualTreeAsset visualTreeAsset)
    {
      _container = container;
      _visualTreeAsset = visualTreeAsset;
    }

    public T Create()
    {
      var view = _visualTreeAsset.Instantiate().As<T>();
      _container.Inject(view);
      
      TransitionCycleInitializer.Initialize(view.TemplateRoot).AddTo(view);
      RightClickDisabledInitializer.Initialize(view.TemplateRoot).AddTo(view);
      OnHoverSfxInitializer.Initialize(view.TemplateRoot).AddTo(view);
      OnScrollSfxInitializer.Initialize(view.TemplateRoot).AddTo(view);
      UnityUpgradePaddingIssuesDetectionInitializer.Initialize(view.TemplateRoot).AddTo(view);
      return view;
    }
  }
}
