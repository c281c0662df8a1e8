/*
 * Exposes one building-count tutorial condition to the UI as a toggled fulfilled class and a
 * localized caption, and both are re-evaluated whenever the condition reports a change.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Tutorials.Conditions;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.Tutorial.Conditions
{
    public class TutorialStepBuildingConditionViewModel : ITutorialStepConditionViewModel
    {
        private static readonly LocaKey CaptionLocaKey =
            new LocaKey(TableReferenceId.Ui, "conditions.building");

        private readonly TutorialStepBuildingCondition _condition;

        public TutorialStepBuildingConditionViewModel(TutorialStepBuildingCondition condition)
        {
            _condition = condition;
        }

        public IObservable<Tuple<string, bool>> FulfilledClassName =>
            _condition.OnChangedAsObservable().Select(c => Tuple.Create(
                "fulfilled",
                c.IsFulfilled));

        public IObservable<string> Caption =>
            _condition.OnChangedAsObservable().Localize(_ => CaptionLocaKey.Format(new { Building, _condition.RequiredCount, ActualCount }));

        private string Building => _condition.Type.ToNameLocaKey().Localize();

        /// <summary>
        /// Capped at the requirement, so with 5 built and 3 required the caption shows 3.
        /// </summary>
        private int ActualCount => Mathf.Min(_condition.ActualCount, _condition.RequiredCount);
    }
}
