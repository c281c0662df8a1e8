/*
 * Creates the tutorial UI while a tutorial is active and destroys it when none is. While the UI
 * exists, each change of the active tutorial rebuilds its view model and rebinds the view.
 */
using RALVALOR.Core.Models.Tutorials;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Tutorial
{
	public class TutorialController : Controller, IInitializable
	{
		[Inject] private ITutorialsService _tutorialsService = default!;
		[Inject] private ITickService _tickService = default!;
		[Inject] private ILazyInject<IUIZIndexController> _uiZIndexController = default!;

		public void Initialize()
		{
			_tutorialsService.OnActiveTutorialChangedAsObservable().Subscribe(tutorial =>
			{
				if (tutorial == null)
				{
					DestroyUiElementInstance();
					return;
				}

				CreateUiElementInstance();
			}).AddToScene();
		}

		protected override void OnUiElementCreated()
		{
			// These bindings live with the UI document's GameObject. Clearing them before each
			// rebind keeps only the current tutorial's bindings.
			var disposable = new CompositeDisposable().AddTo(UIDocumentGameObject);
			_tutorialsService.ActiveTutorial.OnChangedAsObservable().Subscribe(tutorial =>
			{
				disposable.Clear();
				Root.As<TutorialView>().Bind(new TutorialViewModel(_tutorialsService, tutorial, _tickService)).AddTo(disposable);
			}).AddTo(UIDocumentGameObject);
			
			// The z-index controller is lazily resolved and is only needed once the UI exists.
			_uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
		}
	}
}
