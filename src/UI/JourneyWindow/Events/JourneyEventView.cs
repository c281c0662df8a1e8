/*
 * Binds a journey event view model onto its template: the event text, the list of option buttons,
 * an outcome section with costs and effects, and the continue, return and all-died acknowledgement
 * buttons. Each Q attribute names the element path a field maps to, with dots naming nested
 * elements. Every subscription is tied to the view's lifetime through AddTo. Cost and
 * outcome-effect lists get a concrete view per view model subtype from two factory methods, which
 * throw for any unmapped subtype. The scroll view is kept at the bottom so newly shown outcome
 * content stays in view.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Journeys.Events.Options;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.JourneyWindow.Events.Costs;
using RALVALOR.Game.UI.JourneyWindow.Events.OutcomeEffects;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Events
{
    public class JourneyEventView : View<JourneyEventViewModel>
    {
        [Q("description")] private Label _descriptionLabel;
        [Q("scroll-view")] private ScrollView _scrollView;

        [Q("options")] private VisualElement _options;

        /// <summary>
        /// Costs, effects and outcome description sit under the "outcome" element, so hiding it
        /// hides them together.
        /// </summary>
        [Q("outcome")] private VisualElement _outcome;
        [Q("outcome.outcome-description")] private Label _outcomeDescription;
        [Q("outcome.outcome-effects")] private VisualElement _outcomeEffects;
        [Q("outcome.costs")] private VisualElement _costs;
        [Q("continue-or-return-buttons")] private VisualElement _continueOrReturnButtons;

        [Q("continue-or-return-buttons.continue")]
        private Button _continueButton;

        [Q("continue-or-return-buttons.continue.caption")]
        private Label _continueButtonCaption;

        [Q("continue-or-return-buttons.continue.description")]
        private Label _continueButtonDescription;

        [Q("continue-or-return-buttons.return")]
        private Button _returnButton;

        [Q("continue-or-return-buttons.return.caption")]
        private Label _returnButtonCaption;

        [Q("continue-or-return-buttons.return.description")]
        private Label _returnButtonDescription;

        [Q("continue-or-return-buttons.acknowledge-all-died")]
        private Button _acknowledgeAllDiedButton;

        /// <summary>
        /// Static texts such as the event description and the button captions and descriptions are
        /// assigned once; visibility, classes and lists follow the view model's observables.
        /// </summary>
        public override IDisposable Bind(JourneyEventViewModel viewModel)
        {
            _descriptionLabel.text = viewModel.Description;

            // Each option view model gets a new JourneyEventOptionView; the two opposite classes
            // let the option list be styled differently before and after a choice.
            _options.Bind(viewModel.OptionViewModels, () => new JourneyEventOptionView()).AddTo(this);
            _options.BindClass(viewModel.OptionHasBeenChosenClassName).AddTo(this);
            _options.BindClass(viewModel.NoOptionHasBeenChosenClassName).AddTo(this);

            // The outcome, its costs and its effects each have their own visibility, so an empty
            // cost or effect list can be hidden inside a visible outcome.
            _outcome.BindDisplay(viewModel.IsOutcomeVisible).AddTo(this);
            _costs.BindDisplay(viewModel.CostsVisible).AddTo(this);
            _costs
                .Bind(viewModel.Costs, CreateJourneyEventOptionCostView)
                .AddTo(this);
            _outcomeEffects.BindDisplay(viewModel.OutcomeEffectsVisible).AddTo(this);
            _outcomeEffects
                .Bind(viewModel.OutcomeEffects, CreateJourneyEventOutcomeEffectView)
                .AddTo(this);
            _outcomeDescription.Bind(viewModel.OutcomeDescription).AddTo(this);

            // Four state classes on the shared container describe returning, whether a continue or
            // return choice was made, and the all-died case; each button also carries its own
            // chosen class.
            _continueOrReturnButtons.BindClass(viewModel.IsReturningClassName).AddTo(this);
            _continueOrReturnButtons.BindClass(viewModel.ContinueOrReturnWasChosenClassName).AddTo(this);
            _continueOrReturnButtons.BindClass(viewModel.NoContinueOrReturnWasChosenClassName).AddTo(this);
            _continueOrReturnButtons.BindClass(viewModel.AllDiedClassName).AddTo(this);

            _continueButton.Bind(viewModel.Continue).AddTo(this);
            _continueButton.BindClass(viewModel.ContinueWasChosenClassName).AddTo(this);
            _continueButtonCaption.text = viewModel.ContinueButtonCaption;
            _continueButtonDescription.text = viewModel.ContinueButtonDescription;

            _returnButton.Bind(viewModel.Return).AddTo(this);
            _returnButton.BindClass(viewModel.ReturnWasChosenClassName).AddTo(this);
            _returnButtonCaption.text = viewModel.ReturnButtonCaption;
            _returnButtonDescription.text = viewModel.ReturnButtonDescription;
            // Unlike the continue and return buttons, this one has no separate caption and
            // description labels and shows a single caption as its own text.
            _acknowledgeAllDiedButton.text = viewModel.AcknowledgeAllDiedButtonCaption;
            _acknowledgeAllDiedButton.Bind(viewModel.AcknowledgeAllDied).AddTo(this);
            _acknowledgeAllDiedButton.BindClass(viewModel.AcknowledgeAllDiedWasChosenClassName).AddTo(this);

            _scrollView.AlwaysScrollToBottom().AddTo(this);

            return this;
        }

        /// <summary>
        /// Maps each outcome effect view model subtype to its view; a new subtype must be added
        /// here, or binding the effects list throws ArgumentOutOfRangeException.
        /// </summary>
        private static JourneyEventOutcomeEffectView CreateJourneyEventOutcomeEffectView(
            JourneyEventOutcomeEffectViewModel viewModel)
        {
            switch (viewModel)
            {
                case JourneyEventOutcomeEffectTextOnlyViewModel _: return new JourneyEventOutcomeEffectTextOnlyView();
                case JourneyEventOutcomeEffectJourneyItemViewModel _: return new JourneyEventOutcomeEffectJourneyItemView();
            }

            throw new ArgumentOutOfRangeException(
                nameof(viewModel),
                viewModel,
                "view model type is not mapped to view"
            );
        }

        /// <summary>
        /// Applies the same mapping to option costs, covering text-only and journey-item costs,
        /// with the same exception for any other subtype.
        /// </summary>
        private static JourneyEventOptionCostView CreateJourneyEventOptionCostView(
            JourneyEventOptionCostViewModel viewModel)
        {
            switch (viewModel)
            {
                case JourneyEventOptionCostTextOnlyViewModel _: return new JourneyEventOptionCostTextOnlyView();
                case JourneyEventOptionCostJourneyItemViewModel _: return new JourneyEventOptionCostJourneyItemView();
            }

            throw new ArgumentOutOfRangeException(
                nameof(viewModel),
                viewModel,
                "view model type is not mapped to view"
            );
        }
    }
}
