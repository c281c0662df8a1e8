/*
 * Riot meter: it takes its title, lore, description and cause from UIExtensions labels and feeds
 * the base class the riot's charging value on every change. For the tooltip it adds up to three
 * headed modification sections.
 */
using System;
using System.Text;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Riot;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.Tribe.RiotAndPanic
{
    public class RiotViewModel : RiotAndPanicViewModelBase
    {
        private readonly ITribeRiot _riot;

        public RiotViewModel(ITribeRiot riot)
        {
            _riot = riot;
        }

        public override string Title => UIExtensions.RiotLabel;
        public override string Lore => UIExtensions.RiotLoreLabel;

        protected override string Description => UIExtensions.RiotDescription;

        protected override string Cause => UIExtensions.RiotCause;

        /// <summary>
        /// Each read builds a new chain, so every meter property in the base class subscribes to
        /// the riot separately.
        /// </summary>
        protected override IObservable<IChargingValue> Value => _riot.OnChangedAsObservable().Select(riot => riot.Value);

        /// <summary>
        /// The sections run in order: threshold, positive change, negative change. Each is added
        /// only when its localized text is non-empty, after a blank line and an H2 heading with the
        /// attribute's name.
        /// </summary>
        protected override void AppendModifications(StringBuilder result)
        {
            string thresholdModifications = _riot.ThresholdModifications.Localize();
            if (thresholdModifications.Length > 0)
            {
                result.Append("\n\n" + TribeAttributeType.Riot.ToNameLocaKey().Localize().ToH2() + "\n" + thresholdModifications);
            }

            string positiveChangeModifications = _riot.PositiveChangeModifications.Localize();
            if (positiveChangeModifications.Length > 0)
            {
                result.Append("\n\n" + TribeAttributeType.TribeRiotPositiveChange.ToNameLocaKey().Localize().ToH2() + "\n" + positiveChangeModifications);
            }

            string negativeChangeModifications = _riot.NegativeChangeModifications.Localize();
            if (negativeChangeModifications.Length > 0)
            {
                result.Append("\n\n" + TribeAttributeType.TribeRiotNegativeChange.ToNameLocaKey().Localize().ToH2() + "\n" + negativeChangeModifications);
            }
        }
    }
}
