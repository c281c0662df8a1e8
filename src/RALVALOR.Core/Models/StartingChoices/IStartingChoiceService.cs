using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Models.StartingChoices.Options;
using RALVALOR.Core.Models.StartingChoices.Options.Effects;
using UniRx;

namespace RALVALOR.Core.Models.StartingChoices
{
    /// <summary>
    /// The choice of a starting option at the beginning of a new run.
    /// </summary>
    public interface IStartingChoiceService
    {
        IReadOnlyList<IStartingChoiceOptionDefinition> Options { get; }

        /// <summary>
        /// Whether there are options and none has been chosen yet.
        /// </summary>
        bool ShouldShow { get; }

        /// <summary>
        /// Offers the options; done once one is chosen.
        /// </summary>
        UniTask Show();

        void SelectOption(string optionId);

        IEnumerable<IStartingChoiceEffectResult> GetEffects(string optionId);

        /// <summary>
        /// Applies the chosen option's effects, once the world is loaded; only the first call does.
        /// </summary>
        void ApplyDelayedEffects();

        IObservable<Unit> OnStartingChoiceShownAsObservable();

        IObservable<IStartingChoiceOptionDefinition> OnStartingChoiceOptionChosenAsObservable();
    }
}
