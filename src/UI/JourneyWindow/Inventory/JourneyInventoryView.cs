using System;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.JourneyWindow.Inventory;

public class JourneyInventoryView : View<JourneyInventoryViewModel>
{
    [Inject] private ViewFactory<JourneyInventorySlotView> _slotViewFactory;

    [Q("slots")] private VisualElement _slots;

    public override IDisposable Bind(JourneyInventoryViewModel viewModel)
    {
        // IsVisible shows or hides the whole template, not just the slot list.
        TemplateRoot.BindDisplay(viewModel.IsVisible).AddTo(this);
        // One slot view is created by the injected factory per slot view model.
        _slots.Bind(viewModel.SlotViewModels, _slotViewFactory.Create).AddTo(this);
        return this;
    }
}
