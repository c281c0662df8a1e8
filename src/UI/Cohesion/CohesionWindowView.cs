/*
 * Fills the cohesion window from its view model. It sets a localized title and tooltip once, and
 * binds a live cohesion label whose tooltip updates on each cohesion change. It also binds two
 * child containers as the factions list and the inner conflicts list. Elements are found through
 * the names in the Q attributes, and each subscription is registered with this view for disposal.
 */
using System;
using RALVALOR.Game.UI.Cohesion.Factions;
using RALVALOR.Game.UI.Cohesion.InnerConflicts;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using static RALVALOR.Game.Util.UiToolkit.Extensions.UiToolkitBindingExtensions;
using static RALVALOR.Game.Util.UiToolkit.TooltipExtensions;

namespace RALVALOR.Game.UI.Cohesion
{
    public class CohesionWindowView : View<CohesionWindowViewModel>
    {
        [Q("title")]
        private Label _title;
        [Q("cohesion-value")]        
        private Label _cohesionLabel;
        [Q("factions-container")]
        private VisualElement _factionsContainer;
        [Q("inner-conflicts-container")]
        private VisualElement _innerConflictsContainer;
        

        public override IDisposable Bind(CohesionWindowViewModel viewModel)
        {
            _title.text = CohesionWindowViewModel.Title;
            // The title and its tooltip come from static members, so they are assigned without a
            // subscription.
            _title.BindTooltip(CohesionWindowViewModel.TitleTooltipText);
            _cohesionLabel.Bind(viewModel.CohesionValue).AddTo(this);
            _cohesionLabel.BindTooltip(viewModel.CohesionTooltipDescription).AddTo(this);
            _factionsContainer.As<FactionsView>().Bind(viewModel.Factions).AddTo(this);
            _innerConflictsContainer.As<InnerConflictsView>().Bind(viewModel.InnerConflicts).AddTo(this);
            return this;
        }
    }
}
