/*
 * Turns the current act from the act service into the values the act window shows: style class,
 * localized title and description, perk and unlock lists, and whether each list is non-empty. Each
 * observable property starts its own chain on OnCurrentActAsObservable every time it is read, so
 * every binding subscribes separately. The static section titles are localized on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Icons.Perks;
using UniRx;

namespace RALVALOR.Game.UI.CurrentAct
{
    public class CurrentActViewModel
    {
        private static readonly LocaKey PerksTitleLocaKey = new LocaKey(TableReferenceId.Ui, "perks.title");
        private static readonly LocaKey UnlocksTitleLocaKey = new LocaKey(TableReferenceId.Ui, "unlocks.title");

        private readonly IActService _actService;
        private readonly IPerkService _perkService;

        public CurrentActViewModel(IActService actService, IPerkService perkService)
        {
            _actService = actService;
            _perkService = perkService;
        }

        public IObservable<string> BackgroundClassName => _actService.OnCurrentActAsObservable().Select(act => act.Id.ToUssClassName());
        public string PerksTitle => PerksTitleLocaKey.Localize();
        public string UnlocksTitle => UnlocksTitleLocaKey.Localize();
        /// <summary>
        /// The title reads as name, colon, caption, built from the act's name and caption keys.
        /// </summary>
        public IObservable<string> Title => _actService.OnCurrentActAsObservable().Localize(act => act.Id.ToNameLocaKey().Localize() + ": " + act.Id.ToCaptionLocaKey().Localize());
        public IObservable<string> Description => _actService.OnCurrentActAsObservable().Localize(act => act.Id.ToDescriptionLocaKey().Localize());
        /// <summary>
        /// Each perk type in the act definition expands to every perk FindAllByType returns for it.
        /// The results are flattened into one list of icon view models in definition order.
        /// </summary>
        public IObservable<IEnumerable<PerkIconViewModel>> Perks => _actService.OnCurrentActAsObservable().Select(act => act.Definition.Perks.SelectMany(perk => _perkService.FindAllByType(perk).Select(p => new PerkIconViewModel(p))));
        /// <summary>
        /// Counts perk types in the definition, not the perks found for them.
        /// </summary>
        public IObservable<bool> AnyPerks => _actService.OnCurrentActAsObservable().Select(act => act.Definition.Perks.Count > 0);
        public IObservable<IEnumerable<BuildingUnlockViewModel>> BuildingUnlocks => _actService.OnCurrentActAsObservable().Select(act => act.UnlockedBuildings.Select(buildingType => new BuildingUnlockViewModel(buildingType)));
        /// <summary>
        /// True when the act unlocks at least one building type.
        /// </summary>
        public IObservable<bool> AnyUnlocks => _actService.OnCurrentActAsObservable().Select(act => act.UnlockedBuildings.Count > 0);
    }
}
