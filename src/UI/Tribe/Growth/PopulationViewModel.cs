/*
 * Converts tribe growth state into label text, tooltips and a bar width for the population view.
 * Every stream starts from the growth's change observable. The tooltip is emitted as a function,
 * so its text is built only when that function is called. One StringBuilder is shared across those
 * calls, and each build clears it first.
 */
using System;
using System.Text;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Growth;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Tribe.Growth
{
    public class PopulationViewModel
    {
        private readonly ITribeGrowth _growth;
        private readonly StringBuilder _descriptionBuilder = new();

        public PopulationViewModel(ITribeGrowth growth)
        {
            _growth = growth;
        }

        /// <summary>
        /// The value comes from the emitted growth, but min and max are read from the stored
        /// _growth. With min 0, max 10 and value 2.5 the bar is 25%, and values outside the range
        /// clamp to 0% or 100%.
        /// </summary>
        public IObservable<StyleLength> GrowthBarWidth =>
            _growth.OnChangedAObservable()
                .Select(growth => 100f * (growth.Value.Value - _growth.Value.MinValue) / (_growth.Value.MaxValue - _growth.Value.MinValue))
                .Select(value => Mathf.Clamp(value, 0f, 100f))
                .Select(value => new StyleLength(new Length(value, LengthUnit.Percent)));

        public IObservable<Func<string>> GrowthBarDescription =>
            _growth.OnChangedAObservable().Localize(growth => (() => BuildDescription(growth)));

        private string BuildDescription(ITribeGrowth growth)
        {
            _descriptionBuilder.Clear();
            _descriptionBuilder.AppendLine(TribeAttributeType.Growth.ToNameLocaKey().Localize().ToWhite());
            // Change and period are both scaled by 20 for display, so a change of 0.05 shows as
            // 1.00 and a period of 3 shows as 60.
            _descriptionBuilder.AppendLine($"{growth.Value.Value:0.00} ({(growth.Value.Change * 20f).Colorize("0.00")} / {(growth.Value.ChangeEveryNthRound * 20).LocalizeExact()})");
            _descriptionBuilder.AppendNewLine();
            _descriptionBuilder.AppendLine(UIExtensions.TooltipsFromLabel);
            _descriptionBuilder.AppendLine($"{TribeAttributeType.Discontent.ToNameLocaKey().Localize()}: {(growth.PerTickDiscontentChange * 20f).Colorize("0.00")}");

            string growthModifications = growth.GrowthModifications.Localize();
            // Modification lines are added only when their localized text is non-empty, so an
            // empty section leaves no blank line.
            if (growthModifications.Length > 0)
            {
                _descriptionBuilder.AppendLine(growthModifications);
            }

            int fireRadius = growth.TheFireRadiusAboveOneEffectiveRadius;
            string fireRadiusOffset = growth.GrowthOffsetPerFireRadiusAboveOneModifications.Localize(factor: fireRadius);
            // The fire-radius lines are localized with the radius as factor and added only when
            // the radius is positive and the text is non-empty.
            if (fireRadiusOffset.Length > 0 && fireRadius > 0)
            {
                _descriptionBuilder.AppendLine(fireRadiusOffset);
            }

            return _descriptionBuilder.ToString();
        }

        public IObservable<Func<string>> PopulationDescription => UIExtensions.GetTribePopulationDescription(_growth);


        public IObservable<string> PopulationCount => _growth.OnChangedAObservable()
                .Select(growth => $"{growth.AgentCount}");
        public IObservable<string> PopulationCapacity => _growth.OnChangedAObservable()
                .Select(growth => growth.AgentCapacity)
                .Select(agentCapacity => agentCapacity == int.MaxValue ? "-" : $"{agentCapacity}");
    }
}
