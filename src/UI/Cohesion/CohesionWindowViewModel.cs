/*
 * Supplies the cohesion window with text derived from the cohesion service: a colored cohesion
 * value, and a tooltip rebuilt on each cohesion change. The tooltip joins two blocks. The cohesion
 * block lists the threshold, the agent count penalty and any modifiers. The threshold block lists
 * the base, fear and outpost components and any modifiers. Faction and conflict view models are
 * created anew on every property read, from the services' current collections.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Cohesion;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.InnerConflict;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Cohesion.Factions;
using RALVALOR.Game.UI.Cohesion.InnerConflicts;
using RALVALOR.Game.Util;
using UniRx;
using static RALVALOR.Core.Localization.LocalizationExtensions;
using static RALVALOR.Core.Models.Cohesion.CohesionServiceExtensions;
using static RALVALOR.Core.Util.UniRx.UniRxExtensions;

namespace RALVALOR.Game.UI.Cohesion
{
    public class CohesionWindowViewModel
    {
        
        private static readonly LocaKey CohesionThresholdBaseLocaKey = new (TableReferenceId.UiGame, "cohesion.threshold.base");
        private static readonly LocaKey CohesionThresholdOutpostComponentLocaKey = new (TableReferenceId.UiGame, "cohesion.threshold.outpostComponent");
        private static readonly LocaKey CohesionTitleLoreLocaKey = new (TableReferenceId.UiGame, "cohesion.title.lore");
        private static readonly LocaKey CohesionTitleTooltipLocaKey = new (TableReferenceId.UiGame, "cohesion.title.tooltip");
        
        private readonly ICohesionService _cohesionService;
        private readonly IInnerConflictService _innerConflictService;
        private readonly IFactionService _factionService;
        
        public CohesionWindowViewModel(
            ICohesionService cohesionService,
            IInnerConflictService innerConflictService,
            IFactionService factionService)
        {
            _cohesionService = cohesionService;
            _innerConflictService = innerConflictService;
            _factionService = factionService;
        }
        
        public static string Title => UIElementId.CohesionWindow.ToNameLocaKey().Localize().ToAllcaps();
        /// <summary>
        /// Returned as a function, so the text is localized each time the function is called, not
        /// when Bind reads the property.
        /// </summary>
        public static Func<string> TitleTooltipText => () => CohesionTitleTooltipLocaKey.Localize() + "\n\n" + CohesionTitleLoreLocaKey.Localize().ToLore();
        
        public IObservable<string> CohesionValue => _cohesionService
            .OnCohesionChangedAsObservable()
            .Select(cohesion => cohesion.Colorize());

        /// <summary>
        /// Each cohesion change yields a new function that discards the emitted value. The function
        /// reads the service's properties when it is called, so the tooltip reflects the values at
        /// evaluation time.
        /// </summary>
        public IObservable<Func<string>> CohesionTooltipDescription =>
            _cohesionService
                .OnCohesionChangedAsObservable()
                .Localize(_ => () => BuildCohesionDescription() + BuildThresholdDescription());
                

        /// <summary>
        /// Shows cohesion, the threshold, and the agent count as a red negative, e.g. 5 agents
        /// shows "-5". Then come any cohesion multiplier and offset modifiers, and each group ends
        /// with its own newline when present.
        /// </summary>
        private string BuildCohesionDescription()
        {
            return
                $"{UIElementId.CohesionWindow.ToNameLocaKey().Localize().ToWhite()}" +
                $"\n{_cohesionService.Cohesion.ColorizeCohesion()}" +
                "\n\n" +
                $"{TribeAttributeType.CohesionThreshold.ToNameLocaKey().Localize()}: {_cohesionService.Threshold.Colorize()}" +
                $"\n{TribeAttributeType.Agents.ToNameLocaKey().Localize()}: {("-" + _cohesionService.AgentCount.ToString()).ToRed()}" +
                "\n" +
                AddModifiersIfAnyPresent(_cohesionService.Modifiers.CohesionMultiplierModifications) +
                AddModifiersIfAnyPresent(_cohesionService.Modifiers.CohesionOffsetModifications);

        }
        
        /// <summary>
        /// Starts with a newline so the threshold block stays separate from the cohesion block it
        /// is appended to. It then lists the threshold total with its base, fear and outpost
        /// components, followed by any threshold multiplier and offset modifiers.
        /// </summary>
        private string BuildThresholdDescription()
        {
            return
                $"\n{TribeAttributeType.CohesionThreshold.ToNameLocaKey().Localize().ToWhite()}" +
                $"\n{_cohesionService.Threshold.ColorizeCohesion()}" +
                "\n\n" +
                $"{CohesionThresholdBaseLocaKey.Localize()}: {_cohesionService.ThresholdBaseValue.Colorize()}" +
                $"\n{TribeAttributeType.FearComponent.ToNameLocaKey().Localize()}: {_cohesionService.ThresholdFearComponent.Colorize()}" +
                $"\n{CohesionThresholdOutpostComponentLocaKey.Localize()}: {_cohesionService.ThresholdOutpostComponent.Colorize()}" +
                "\n" +
                AddModifiersIfAnyPresent(_cohesionService.Modifiers.CohesionThresholdMultiplierModifications) +
                AddModifiersIfAnyPresent(_cohesionService.Modifiers.CohesionThresholdOffsetModifications);
        }

        /// <summary>
        /// Returns the localized modifications plus a trailing newline, or an empty string when
        /// there are none, so empty groups add no blank line. FindAll is materialized once so that
        /// the emptiness check and the localization use the same items.
        /// </summary>
        private static string AddModifiersIfAnyPresent(IModifications modifications)
        {
            var modificationsArray = modifications.FindAll().ToArray();
            
            if (!modificationsArray.Any())
            {
                return string.Empty;
            }

            return $"{modificationsArray.Localize(1)}\n";
        }

        /// <summary>
        /// A new view model on each read; it copies the current faction sequence into its own list.
        /// </summary>
        public FactionsViewModel Factions => new(_factionService.Factions);
        
        /// <summary>
        /// A new view model on each read; it filters and sorts the current conflicts when it is
        /// constructed.
        /// </summary>
        public InnerConflictsViewModel InnerConflicts => new(_innerConflictService.InnerConflicts);
    }
}
