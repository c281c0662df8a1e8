/*
 * Sets the factions header title and binds the factions container to the view model's faction
 * sequence. Each entry gets a FactionView created by the injected factory, and the collection
 * binding is registered with this view for disposal.
 */
using System;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;
using static RALVALOR.Game.Util.UiToolkit.Extensions.UiToolkitCollectionBindingExtensions;

namespace RALVALOR.Game.UI.Cohesion.Factions
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class FactionsView : View<FactionsViewModel>
    {
        [Inject]
        private ViewFactory<FactionView> _factionViewFactory;
        [Q("factions-header-title")]
        private Label _title;
        [Q("factions")]
        private VisualElement _factions;
        
        public override IDisposable Bind(FactionsViewModel viewModel)
        {
            _title.text = viewModel.Title;
            _factions.Bind(viewModel.Factions, _factionViewFactory.Create).AddTo(this);
            return this;
        }
    }
}
