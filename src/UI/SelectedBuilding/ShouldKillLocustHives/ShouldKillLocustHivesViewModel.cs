/*
 * Adapts a building that carries the kill-locust-hives flag, together with the disaster service,
 * for the toggle view. Members other than HasShouldKillLocustHives and Description cast the
 * building without a check, so they require that check to pass first.
 */
using System;
using JetBrains.Annotations;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.ShouldKillLocustHives
{
    [UsedImplicitly]
    public class ShouldKillLocustHivesViewModel
    {
        /// <summary>
        /// This key is in the UI_Typography table. Description localizes it and upper-cases the
        /// result on each read.
        /// </summary>
        private static readonly LocaKey NightHornAutomationDescriptionLocaKey =
            new(TableReferenceId.UI_Typography, "ShouldKillLocustHives.description");

        private readonly IBuilding _building;
        private readonly IDisasterService _disasterService;

        public ShouldKillLocustHivesViewModel(
            IBuilding building,
            IDisasterService disasterService)
        {
            _building = building;
            _disasterService = disasterService;
        }

        public bool HasShouldKillLocustHives => _building is IShouldKillLocustHivesBuilding;

        public string Description => NightHornAutomationDescriptionLocaKey.Localize().ToAllcaps();

        private IShouldKillLocustHivesBuilding ShouldKillLocustHivesBuilding => (IShouldKillLocustHivesBuilding)_building;

        /// <summary>
        /// Each change of the flag becomes a ("active", flag) pair, which the view applies as that
        /// class on the toggle.
        /// </summary>
        public IObservable<Tuple<string, bool>> ActiveClassName => ShouldKillLocustHivesBuilding
            .OnShouldKillLocustHivesChangedAsObservable()
            .Select(value => Tuple.Create("active", value));

        /// <summary>
        /// The first value is whether the current disaster is a locust plague. After that, each
        /// state change gives true only when its type is LocustPlague and its second item is true.
        /// For example, (LocustPlague, false) hides the root, and any other disaster type also
        /// hides it.
        /// </summary>
        public IObservable<bool> IsVisible =>
            _disasterService.OnDisasterStateChangedAsObservable()
                .Select(tuple => tuple.Item1 == DisasterType.LocustPlague && tuple.Item2)
                .StartWith(_disasterService.CurrentDisaster.Filter(t => t == DisasterType.LocustPlague).IsPresent);

        /// <summary>
        /// Inverts the building's current flag on each click, always playing the tab sound.
        /// </summary>
        public void Toggle()
        {
            FabricEventManager.PostEvent(FabricEventName.PlayMenuTabClick);
            ShouldKillLocustHivesBuilding.ShouldKillLocustHives = !ShouldKillLocustHivesBuilding.ShouldKillLocustHives;
        }
    }
}
