/*
 * Feeds panic-specific content into the riot-and-panic view model base: fixed localized title,
 * lore, description and cause labels, an optional section listing the panic's threshold
 * modifications, and a stream of the panic's charging value that re-emits on every change.
 */
using System;
using System.Text;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Panic;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.Tribe.RiotAndPanic
{
    public class PanicViewModel : RiotAndPanicViewModelBase
    {
        private readonly ITribePanic _panic;

        public PanicViewModel(ITribePanic panic)
        {
            _panic = panic;
        }

        public override string Title => UIExtensions.PanicLabel;
        public override string Lore => UIExtensions.PanicLoreLabel;
        protected override string Description => UIExtensions.PanicDescription;
        protected override string Cause => UIExtensions.PanicCause;

        protected override void AppendModifications(StringBuilder result)
        {
            string modifications = _panic.ThresholdModifications.Localize();
            // An empty localization means there are no modifications, so the heading is left out
            // rather than shown above nothing.
            if (modifications.Length > 0)
            {
                result.Append("\n\n" +
                              TribeAttributeType.Panic.ToNameLocaKey().Localize().ToH2() +
                              "\n" +
                              modifications);
            }
        }

        protected override IObservable<IChargingValue> Value =>
            _panic.OnChangedAsObservable().Select(panic => panic.Value);
    }
}
