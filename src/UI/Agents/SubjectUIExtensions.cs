/*
 * Turns a subject's current behaviour step into a stream of localized text. A default step gives
 * an empty string; any other step gives its localized name.
 */
using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models;
using RALVALOR.Core.Util.UniRx;

namespace RALVALOR.Game.UI.Agents
{
    public static class SubjectUIExtensions
    {
        public static IObservable<string> GetBehaviourStep(this ISubject subject) =>
            subject.OnCurrentBehaviourStepChangedAsObservable().Localize(step =>
                step == default ? string.Empty : step.ToNameLocaKey().Localize());
    }
}
