/*
 * Turns the tribe's model objects into display data for the tribe window. Fear and discontent each
 * get a stream of colorized values and a stream of tooltip builders, and both fire on every model
 * change. The remaining sections are wrapped in their own child view models. Every property is
 * computed on access, so each read of a child view-model property creates a new instance and each
 * read of a stream property builds a new pipeline.
 */
using System;
using System.Text;
using RALVALOR.Core.AgentBehaviour.Interactions;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Models.Tribe.Fear;
using RALVALOR.Core.Models.Tribe.Growth;
using RALVALOR.Core.Models.Tribe.Panic;
using RALVALOR.Core.Models.Tribe.Riot;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Models.Tribe.Tolerance;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Tribe.RiotAndPanic;
using UniRx;

namespace RALVALOR.Game.UI.Tribe
{
    public class TribeViewModel
    {
        private readonly ITribeFear _fear;
        private readonly ITribeDiscontent _discontent;
        private readonly IAgentInteractionService _agentInteractionService;
        private readonly ITolerance _tolerance;
        private readonly IStability _stability;
        private readonly ITribeGrowth _growth;
        private readonly IPerkService _perkService;
        private readonly ITribePanic _panic;
        private readonly ITribeRiot _riot;
        private readonly IMedicineDistributionService _medicineDistributionService;

        public TribeViewModel(
            ITribeFear fear,
            ITribeDiscontent discontent,
            IAgentInteractionService agentInteractionService,
            ITolerance tolerance,
            IStability stability,
            ITribeGrowth growth,
            IPerkService perkService,
            ITribePanic panic,
            ITribeRiot riot,
            IMedicineDistributionService medicineDistributionService)
        {
            _fear = fear;
            _discontent = discontent;
            _agentInteractionService = agentInteractionService;
            _tolerance = tolerance;
            _stability = stability;
            _growth = growth;
            _perkService = perkService;
            _panic = panic;
            _riot = riot;
            _medicineDistributionService = medicineDistributionService;
        }

        /// <summary>
        /// Localized anew on each read and converted to all caps for the header.
        /// </summary>
        public string Title => UIElementId.Tribe.ToNameLocaKey().Localize().ToAllcaps();

        public string FearLabel => UIExtensions.FearLabel;

        public IObservable<string> FearValue => _fear
            .OnChangedAsObservable()
            .Select(tribeFear => tribeFear.Fear.ColorizeFear());

        /// <summary>
        /// Each change emits a function rather than a string, and that function reads the fear
        /// object's current base value and modifications when called, not the emitted value.
        /// </summary>
        public IObservable<Func<string>> FearDescription => _fear
            .OnChangedAsObservable()
            .Localize(_ => () =>
            {
                // Layout: white title, a blank line, the sources heading, the base value, any
                // modifications, then the description after another blank line.
                string tooltip = UIExtensions.FearLabel.ToWhite() + "\n\n" + UIExtensions.TooltipsFromLabel;
                tooltip += "\n" + UIExtensions.FearBaseLabel + ": " + _fear.FearBase.ColorizeFear();
                tooltip += _fear.Modifications.Localize(1).AddNewLineIfNotEmpty();
                tooltip += "\n\n" + UIExtensions.FearDescriptionLabel;

                return tooltip;
            });

        public string DiscontentLabel => UIExtensions.DiscontentLabel;

        /// <summary>
        /// Follows the same pattern as FearValue: each discontent change is mapped to its colorized
        /// value.
        /// </summary>
        public IObservable<string> DiscontentValue => _discontent
            .OnChangedAsObservable()
            .Select(tribeDiscontent => tribeDiscontent.Discontent.ColorizeDiscontent());

        public IObservable<Func<string>> DiscontentDescription => _discontent
            .OnChangedAsObservable()
            .Localize(_ => () =>
            {
                StringBuilder tooltip = new StringBuilder();

                tooltip.Append(UIExtensions.DiscontentLabel.ToWhite() + "\n\n" + UIExtensions.TooltipsFromLabel);

                // The enabled-needs count is read once and used both to turn each need into its
                // discontent fraction and to pick its color, so every line uses the same count.
                int enabledNeeds = _discontent.EnabledNeeds;

                // Only enabled needs get a line, so with none enabled the tooltip holds just the
                // heading, the modifications and the description.
                foreach (NeedType needType in _discontent.GetEnabledNeeds())
                {
                    float need = _discontent.GetNeedValue(needType);

                    tooltip.Append(
                        "\n" + needType.ToNameLocaKey().Localize() + ": " +
                        need.NeedToDiscontentFraction(enabledNeeds)
                            .ColorizeDiscontentFromNeed(enabledNeeds));
                }

                tooltip.Append(_discontent.Modifications.Localize(1).AddNewLineIfNotEmpty());

                tooltip.Append("\n\n" + UIExtensions.DiscontentDescriptionLabel);

                return tooltip.ToString();
            });

        /// <summary>
        /// Creates a fresh ToleranceViewModel on every read, and TribeView.Bind reads each child
        /// property once.
        /// </summary>
        public Tolerance.ToleranceViewModel ToleranceViewModel => new Tolerance.ToleranceViewModel(
            _agentInteractionService,
            _tolerance);

        public Stability.StabilityViewModel StabilityViewModel => new Stability.StabilityViewModel(_stability);

        public Growth.PopulationViewModel PopulationViewModel => new Growth.PopulationViewModel(_growth);

        public Perks.PerksViewModel PerksViewModel => new Perks.PerksViewModel(_perkService, _medicineDistributionService);

        /// <summary>
        /// Panic and riot share the IRiotAndPanicViewModel interface, so one view type can display
        /// either.
        /// </summary>
        public IRiotAndPanicViewModel PanicViewModel => new PanicViewModel(_panic);

        public IRiotAndPanicViewModel RiotViewModel => new RiotViewModel(_riot);
    }
}
