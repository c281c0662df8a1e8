/*
 * Runs the starting choice. Show raises the shown event and returns a task that completes when
 * SelectOption records an option. ApplyDelayedEffects later grants the chosen option's perks and
 * resources, only once. GetEffects turns an option's effects into display results, and the option
 * list is fixed at construction from the definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.StartingChoices.Options;
using RALVALOR.Core.Models.StartingChoices.Options.Effects;
using UniRx;

namespace RALVALOR.Core.Models.StartingChoices
{
    public class StartingChoiceService : IStartingChoiceService
    {
        private readonly IPerkService _perkService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly Subject<Unit> _shown = new();
        private readonly Subject<IStartingChoiceOptionDefinition> _optionChosen = new();
        /// <summary>
        /// Null until Show is called, so a selection made before any Show only records the option.
        /// </summary>
        private UniTaskCompletionSource _choice;
        /// <summary>
        /// Once set, ShouldShow turns false and ApplyDelayedEffects can grant its effects.
        /// </summary>
        private IStartingChoiceOptionDefinition _chosen;
        private bool _effectsApplied;

        public StartingChoiceService(IStartingChoiceOptionDefinitions definitions, IPerkService perkService,
            IResourceAccountService resourceAccountService)
        {
            _perkService = perkService;
            _resourceAccountService = resourceAccountService;
            Options = definitions.Definitions;
        }

        public IReadOnlyList<IStartingChoiceOptionDefinition> Options { get; }

        public bool ShouldShow => Options.Count > 0 && _chosen == null;

        public UniTask Show()
        {
            // Each call replaces the source, so SelectOption completes only the task of the latest
            // Show.
            _choice = new UniTaskCompletionSource();
            _shown.OnNext(Unit.Default);
            return _choice.Task;
        }

        public void SelectOption(string optionId)
        {
            // An unknown id throws here, before any event is raised.
            _chosen = Find(optionId);
            _optionChosen.OnNext(_chosen);
            // TrySetResult lets a repeated selection pass without error; the task completes only
            // once.
            _choice?.TrySetResult();
        }

        public IEnumerable<IStartingChoiceEffectResult> GetEffects(string optionId)
        {
            return Find(optionId).Effects.Select(effect => effect.CreateResult());
        }

        public void ApplyDelayedEffects()
        {
            if (_chosen == null || _effectsApplied)
            {
                return;
            }

            // Set before the loop, so later calls grant nothing more.
            _effectsApplied = true;
            foreach (var effect in _chosen.Effects)
            {
                // Every type other than Perk is treated as a resource grant.
                if (effect.Type == StartingChoiceEffectType.Perk)
                {
                    _perkService.Add(effect.PerkType);
                }
                else
                {
                    _resourceAccountService.Center.Add(effect.ResourceType, effect.Amount);
                }
            }
        }

        public IObservable<Unit> OnStartingChoiceShownAsObservable()
        {
            return _shown;
        }

        public IObservable<IStartingChoiceOptionDefinition> OnStartingChoiceOptionChosenAsObservable()
        {
            return _optionChosen;
        }

        private IStartingChoiceOptionDefinition Find(string optionId)
        {
            // First throws InvalidOperationException for an unknown id; with duplicate ids the
            // earliest option wins.
            return Options.First(option => option.OptionId == optionId);
        }
    }
}
