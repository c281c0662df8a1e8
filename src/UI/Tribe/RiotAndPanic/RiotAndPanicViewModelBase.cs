/*
 * Shared meter logic for values such as riot and panic. Subclasses supply the texts, the
 * modifications and a stream of charging values. From each emitted value the base derives the
 * meter height, a lazily built tooltip, the needle's direction class and the needle and meter
 * colour classes.
 */
using System;
using System.Text;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Tribe.RiotAndPanic
{
    public abstract class RiotAndPanicViewModelBase : IRiotAndPanicViewModel
    {
        public abstract string Title { get; }

        public abstract string Lore { get; }

        protected abstract string Description { get; }

        protected abstract string Cause { get; }

        protected abstract IObservable<IChargingValue> Value { get; }

        protected abstract void AppendModifications(StringBuilder result);

        /// <summary>
        /// The value is mapped into its own min–max range, so min 0, max 200 and value 50 give 25%,
        /// clamped to 0–100.
        /// </summary>
        public IObservable<StyleLength> MeterHeight =>
            Value
                .Select(value => 100f * (value.Value - value.MinValue) / (value.MaxValue - value.MinValue))
                .Select(value => Mathf.Clamp(value, 0f, 100f))
                .Select(value => new StyleLength(new Length(value, LengthUnit.Percent)));

        public IObservable<Func<string>> MeterDescription =>
            Value.Select(value => (Func<string>)(() =>
            {
                var result = new StringBuilder();
                // The tooltip lists the title and description, then a blank line and the value to
                // two decimals. After the value come the coloured change, the cause and the period
                // in brackets, followed by any modifications and the lore.
                result.Append(string.Format(
                    "{0}\n{1}\n\n{2:0.00} ({3} {4} / {5})",
                    Title.ToWhite(),
                    Description,
                    value.Value,
                    value.Change.ColorizeNegativeIsGood("0.00"),
                    Cause,
                    value.ChangeEveryNthRound.LocalizeExact()
                ));
                AppendModifications(result);
                result.Append("\n\n" + Lore.ToLore());
                return result.ToString();
            }));

        public IObservable<string> NeedleUpDownClassName => Value.Select(value =>
        {
            float change = value.Change;

            // The arrow count grows with the size of the change: 12 gives "icon-up-2", -5 gives
            // "icon-down", -30 gives "icon-down-3", and exactly 0 gives no class. A NaN change
            // fails every comparison and also gives no class.
            return change >= 25f ? "icon-up-3"
                : change >= 10f ? "icon-up-2"
                : change > 0 ? "icon-up"
                : change == 0 ? string.Empty
                : change > -10f ? "icon-down"
                : change > -25f ? "icon-down-2"
                : change <= -25f ? "icon-down-3"
                : string.Empty;
        });

        /// <summary>
        /// A change of zero counts as red, the same as a rise.
        /// </summary>
        public IObservable<string> NeedleColorClassName => Value.Select(value =>
            value.Change >= 0 ? "icon-red" : "icon-green"
        );

        /// <summary>
        /// The fixed threshold of 50 is applied to the raw value, not to the meter percentage.
        /// </summary>
        public IObservable<string> MeterColorClassName => Value.Select(value =>
            value.Value >= 50 ? "red" : "green"
        );
    }
}
