/*
 * Displays the tribe window: fear and discontent as labels with tooltips, plus child views for
 * tolerance, stability, population, perks, panic and riot. Initialize looks up every element in
 * the template by name. Bind must come after it, since it writes texts and subscribes the labels
 * and child views to the view model's streams. Each subscription is added to the view itself,
 * which Bind returns as the single handle that releases them all.
 */
using System;
using RALVALOR.Game.UI.Tribe.Growth;
using RALVALOR.Game.UI.Tribe.Perks;
using RALVALOR.Game.UI.Tribe.RiotAndPanic;
using RALVALOR.Game.UI.Tribe.Stability;
using RALVALOR.Game.UI.Tribe.Tolerance;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Tribe
{
    public class TribeView : View<TribeViewModel>
    {
        private Label _titleLabel;

        private VisualElement _fear;
        private Label _fearLabelLabel;
        private Label _fearValueLabel;

        private VisualElement _discontent;
        private Label _discontentLabelLabel;
        private Label _discontentValueLabel;

        private ToleranceView _toleranceView;

        private StabilityView _stabilityView;

        private PopulationView _populationView;

        private PerksView _perksView;

        private RiotAndPanicView _panicView;

        private RiotAndPanicView _riotView;

        protected override void Initialize()
        {
            // Element names must match the template, because Q returns null for a missing name and
            // Bind would then fail on first use.
            _titleLabel = TemplateRoot.Q<Label>("title");

            _fear = TemplateRoot.Q("section-fear");
            _fearLabelLabel = _fear.Q<Label>("fear-label");
            _fearValueLabel = _fear.Q<Label>("fear-value");

            _discontent = TemplateRoot.Q("section-discontent");
            _discontentLabelLabel = _discontent.Q<Label>("discontent-label");
            _discontentValueLabel = _discontent.Q<Label>("discontent-value");

            _toleranceView = TemplateRoot.Q("section-tolerance").As<ToleranceView>();

            _stabilityView = TemplateRoot.Q("section-stability").As<StabilityView>();

            // The population view lives in the element named central, not in a section element
            // like the others.
            _populationView = TemplateRoot.Q("central").As<PopulationView>();

            _perksView = TemplateRoot.Q("perks").As<PerksView>();
            
            // Panic and riot share one view type, and only the section element and the view model
            // differ.
            _panicView = TemplateRoot.Q("section-panic").As<RiotAndPanicView>();

            _riotView = TemplateRoot.Q("section-riot").As<RiotAndPanicView>();
        }

        public override IDisposable Bind(TribeViewModel viewModel)
        {
            // The title and the two caption labels are set once here, while only the values and
            // tooltips follow later changes.
            _titleLabel.text = viewModel.Title;

            _fear.BindTooltip(viewModel.FearDescription).AddTo(this);
            _fearLabelLabel.text = viewModel.FearLabel;
            _fearValueLabel.Bind(viewModel.FearValue).AddTo(this);

            _discontent.BindTooltip(viewModel.DiscontentDescription).AddTo(this);
            _discontentLabelLabel.text = viewModel.DiscontentLabel;
            _discontentValueLabel.Bind(viewModel.DiscontentValue).AddTo(this);

            _toleranceView.Bind(viewModel.ToleranceViewModel).AddTo(this);

            _stabilityView.Bind(viewModel.StabilityViewModel).AddTo(this);

            _populationView.Bind(viewModel.PopulationViewModel).AddTo(this);

            _perksView.Bind(viewModel.PerksViewModel).AddTo(this);

            _panicView.Bind(viewModel.PanicViewModel).AddTo(this);

            _riotView.Bind(viewModel.RiotViewModel).AddTo(this);

            return this;
        }
    }
}
