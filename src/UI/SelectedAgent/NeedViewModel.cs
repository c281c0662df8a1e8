/*
 * Supplies a need's display data: a scale class derived from its value, a disabled flag, a short
 * name, and a tooltip built from localized text and the need's modification lists. Every stream is
 * driven by the need's value-change observable, so other state such as Enabled is only re-read
 * when the value changes.
 */
using System;
using System.Text;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Modifications.Modifiers;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.SelectedAgent
{
    public class NeedViewModel
    {
        private readonly NeedType _needType;
        private readonly INeed _need;

        public NeedViewModel(
            NeedType needType,
            INeed need)
        {
            _needType = needType;
            _need = need;
        }

        public IObservable<string> ScaleClassName => _need.OnValueChangedAsObservable().Select(value => value.ToScaleClassName());

        /// <summary>
        /// Emits (disabled, true) while the need is not enabled. The flag is read from _need at
        /// emission time rather than taken from the emitted value.
        /// </summary>
        public IObservable<System.Tuple<string, bool>> DisabledClassName =>
            _need.OnValueChangedAsObservable().Select(_ => Tuple.Create("disabled", !_need.Enabled));

        public string Name => _needType.ToShortLocaKey().Localize();

        public IObservable<Func<string>> Description => _need
            .OnValueChangedAsObservable()
            .Localize(_ => () =>
            {
                StringBuilder description = new StringBuilder();

                description.Append($"{_needType.ToNameLocaKey().Localize().ToWhite()}\n\n{_needType.ToDescriptionLocaKey().Localize().ToBaseDark()}");

                string needIncrease = _need.NeedIncreaseModifications.Localize();

                // A section and its heading are appended only when its localized list is
                // non-empty, so an unmodified need shows no empty headings.
                if (needIncrease.Length > 0)
                {
                    description.Append($"\n\n{ModifierCategoryId.NeedIncrease.ToNameLocaKey().Localize().ToH2()}\n{needIncrease}");
                }

                string needSatisfaction = _need.NeedSatisfactionModifications.Localize();

                if (needSatisfaction.Length > 0)
                {
                    description.Append($"\n\n{ModifierCategoryId.NeedSatisfaction.ToNameLocaKey().Localize().ToH2()}\n{needSatisfaction}");
                }

                string isFullySatisfied = _need.IsFullySatisfiedModification.Localize();

                if (isFullySatisfied.Length > 0)
                {
                    description.Append($"\n\n{ModifierCategoryId.IsFullySatisfied.ToNameLocaKey().Localize().ToH2()}\n{isFullySatisfied}");
                }

                description.Append($"\n\n{_needType.ToLoreLocaKey().Localize().ToLore()}");

                return description.ToString();
            });
    }
}
