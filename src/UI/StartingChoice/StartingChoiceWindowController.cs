/*
 * Creates the starting choice window when the service reports it shown, and destroys it once an
 * option is chosen, with the destroy step observed on the main thread. On creation the root is
 * brought to the front and bound to a fresh window view model, tied to the UI document's game
 * object.
 */
using RALVALOR.Core.Models.StartingChoices;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.StartingChoice
{
public class StartingChoiceWindowController : UiElementController, IInitializable
{
    [Inject] private IStartingChoiceService _startingChoiceService;

    public void Initialize()
    { 
        _startingChoiceService.OnStartingChoiceShownAsObservable()
            .Subscribe(_ => CreateUiElementInstance())
            .AddTo(this);

        _startingChoiceService.OnStartingChoiceOptionChosenAsObservable()
            .SmartObserveOnMainThread()
            .Subscribe(_ => DestroyUiElementInstance())
            .AddTo(this);
    }

    protected override void OnUiElementCreated()
    {
        // The base behaviour runs before the root is reordered and bound.
        base.OnUiElementCreated();
        Root.BringToFront();

        Root.As<StartingChoiceWindowView>()
            .Bind(new StartingChoiceWindowViewModel(_startingChoiceService))
            .AddTo(UIDocumentGameObject);
    }

    protected override ControllerUiElementDestroyMode DestroyMode => ControllerUiElementDestroyMode.AddUnload;
}
}
