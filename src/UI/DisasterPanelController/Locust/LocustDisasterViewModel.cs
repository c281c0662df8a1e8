/*
 * Exposes the locust disaster's state as observables for the disaster panel. The values come from
 * three sources: the disaster service's stage stream filtered to locust stages, the hive service's
 * count stream, and the global kill-hives control's status. Each stage-dependent property maps the
 * stage definition to a value, with one branch for the hive-spawning stage and one for the wave
 * stage; any other definition throws. The timing properties also follow changes inside the current
 * stage, and the wave-strength properties recompute on every stage or hive-count update.
 * Descriptions are handed out as functions, so their text is built only when invoked.
 */
using System;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Disasters.Definitions.Locust.Stages;
using RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.DisasterPanelController.Locust
{
    public class LocustDisasterViewModel
    {
        /// <summary>
        /// Keys into the locust localization table; each is resolved through Localize or Format at
        /// the point where its text is needed.
        /// </summary>
        private static readonly LocaKey SpawnHivesTitleLocaKey = new LocaKey(TableReferenceId.DisasterLocust, "disasters.Locus.stages.SpawnHives.title");
        private static readonly LocaKey SpawnHivesWaveTimingLabelLocaKey = new LocaKey(TableReferenceId.DisasterLocust, "disasters.Locus.stages.SpawnHives.WaveTiming.label");
        private static readonly LocaKey SpawnHivesWaveTimingDescriptionLocaKey = new LocaKey(TableReferenceId.DisasterLocust, "disasters.Locus.stages.SpawnHives.WaveTiming.description");
        private static readonly LocaKey WaveTitleLocaKey = new LocaKey(TableReferenceId.DisasterLocust, "disasters.Locus.stages.Wave.title");
        private static readonly LocaKey WaveWaveTimingLabelLocaKey = new LocaKey(TableReferenceId.DisasterLocust, "disasters.Locus.stages.Wave.WaveTiming.label");
        private static readonly LocaKey SpawnHivesWaveStrengthDescriptionLocaKey = new LocaKey(TableReferenceId.DisasterLocust, "disasters.Locus.stages.SpawnHives.WaveStrength.description");
        private static readonly LocaKey ShouldKillAllLocustHivesButtonDescriptionLocaKey = new LocaKey(TableReferenceId.DisasterLocust, "disasters.Locus.ShouldKillAllLocustHivesButton.description");

        private readonly IDisasterService _disasterService;
        private readonly ILocustHiveService _locustHiveService;
        private readonly IGlobalShouldKillLocustHivesControlService _globalShouldKillLocustHivesControlService;

        public LocustDisasterViewModel(IDisasterService disasterService, ILocustHiveService locustHiveService, IGlobalShouldKillLocustHivesControlService globalShouldKillLocustHivesControlService)
        {
            _disasterService = disasterService;
            _locustHiveService = locustHiveService;
            _globalShouldKillLocustHivesControlService = globalShouldKillLocustHivesControlService;
        }

        /// <summary>
        /// Expression-bodied getters build a fresh pipeline on each access, so every binding holds
        /// its own subscription to the underlying services.
        /// </summary>
        public IObservable<string> StageClassName => OnDisasterStageChanged
            .Select(stage => stage.Definition switch
            {
                SpawnHivesLocustDisasterStageDefinition => "locust-stage-spawn-hives",
                WaveLocustDisasterStageDefinition => "locust-stage-wave",
                _ => throw new ArgumentOutOfRangeException()
            });

        public IObservable<string> StageTitle => OnDisasterStageChanged
            .Localize(stage => stage.Definition switch
            {
                SpawnHivesLocustDisasterStageDefinition => SpawnHivesTitleLocaKey.Localize(),
                WaveLocustDisasterStageDefinition => WaveTitleLocaKey.Localize(),
                _ => throw new ArgumentOutOfRangeException()
            });

        /// <summary>
        /// Switch subscribes to the newest stage's change stream and drops the previous one. The
        /// label therefore refreshes both when the stage is replaced and when the current stage
        /// reports a change.
        /// </summary>
        public IObservable<string> WaveTimingLabel => OnDisasterStageChanged
            .Select(stage => stage.OnChangedAsObservable()).Switch()
            .Localize(stage => stage.Definition switch
            {
                SpawnHivesLocustDisasterStageDefinition => SpawnHivesWaveTimingLabelLocaKey.Localize(),
                WaveLocustDisasterStageDefinition => WaveWaveTimingLabelLocaKey.Localize(),
                _ => throw new ArgumentOutOfRangeException()
            });

        /// <summary>
        /// ActiveTimeLeft is read again and rendered in hours and minutes on every change
        /// notification from the current stage.
        /// </summary>
        public IObservable<string> WaveTimingTime => OnDisasterStageChanged
            .Select(stage => stage.OnChangedAsObservable()).Switch()
            .Localize(stage => stage.ActiveTimeLeft.LocalizeTimespan(TimespanLocalizationMode.HoursAndMinutes));

        /// <summary>
        /// The wave stage yields a function returning an empty string rather than null, so
        /// consumers still receive something callable.
        /// </summary>
        public IObservable<Func<string>> WaveTimingDescription => OnDisasterStageChanged
            .Select(stage => stage.OnChangedAsObservable()).Switch()
            .Localize(stage => stage.Definition switch
            {
                SpawnHivesLocustDisasterStageDefinition => () => SpawnHivesWaveTimingDescriptionLocaKey.Localize(),
                WaveLocustDisasterStageDefinition => () => string.Empty,
                _ => throw new ArgumentOutOfRangeException()
            });

        public IObservable<bool> HiveCounterVisible => OnDisasterStageChanged
            .Select(stage => stage.Definition switch
            {
                SpawnHivesLocustDisasterStageDefinition => true,
                WaveLocustDisasterStageDefinition => false,
                _ => throw new ArgumentOutOfRangeException()
            });
        public IObservable<string> HiveCounterCurrent => _locustHiveService
            .OnCountChangedAsObservable()
            .Select(count => $"{count}");
        /// <summary>
        /// During the wave stage the total is the fixed text "0"; during hive spawning it is the
        /// definition's NumberOfHives, so 5 gives "5".
        /// </summary>
        public IObservable<string> HiveCounterTotal => OnDisasterStageChanged
            .Select(stage => stage.Definition switch
            {
                SpawnHivesLocustDisasterStageDefinition spawnHivesLocustDisasterStageDefinition => $"{spawnHivesLocustDisasterStageDefinition.NumberOfHives}",
                WaveLocustDisasterStageDefinition => "0",
                _ => throw new ArgumentOutOfRangeException()
            });
        /// <summary>
        /// CombineLatest emits nothing until both the stage stream and the hive count have produced
        /// a value, then emits on every later update of either.
        /// </summary>
        public IObservable<string> WaveStrength => OnDisasterStageChanged
            .CombineLatest(
                _locustHiveService.OnCountChangedAsObservable(),
                Tuple.Create)
            .Localize((Tuple<IDisasterStage, int> tuple) =>
            {
                var (stage, hiveCount) = tuple;
                // The strength is the following stage's definition (Next) applied to the live hive
                // count, formatted as a whole percentage: a fraction of 0.25 becomes "25%". The
                // wave stage shows "-" instead.
                return stage.Definition switch
                {
                    SpawnHivesLocustDisasterStageDefinition spawnHivesLocustDisasterStageDefinition => $"{spawnHivesLocustDisasterStageDefinition.Next.CalculateFoodLossFraction(hiveCount):0%}",
                    WaveLocustDisasterStageDefinition => "-",
                    _ => throw new ArgumentOutOfRangeException()
                };
            });
        public IObservable<Func<string>> WaveStrengthDescription => OnDisasterStageChanged
            .CombineLatest(
                _locustHiveService.OnCountChangedAsObservable(),
                Tuple.Create)
            .Localize((Tuple<IDisasterStage, int> tuple) =>
            {
                var (stage, hiveCount) = tuple;
                // This is the same calculation as WaveStrength, but it is deferred inside the
                // returned function and inserted into the description as its Wave value.
                return stage.Definition switch
                {
                    SpawnHivesLocustDisasterStageDefinition spawnHivesLocustDisasterStageDefinition => () => SpawnHivesWaveStrengthDescriptionLocaKey.Format(new
                    {
                        Wave = $"{spawnHivesLocustDisasterStageDefinition.Next.CalculateFoodLossFraction(hiveCount):0%}"
                    }),
                    WaveLocustDisasterStageDefinition => () => string.Empty,
                    _ => throw new ArgumentOutOfRangeException()
                };
            });

        /// <summary>
        /// Stages of other disaster types are dropped here, so the switches above see only locust
        /// definitions. A locust definition that is neither spawn-hives nor wave still reaches
        /// their throwing default branch.
        /// </summary>
        private IObservable<IDisasterStage> OnDisasterStageChanged => _disasterService.OnDisasterStageChangedAsObservable()
            .Where(stage => stage.Definition.Type == DisasterType.Locust);

        /// <summary>
        /// Emits a class-name and flag pair, where "active" applies only while the status is
        /// Enable.
        /// </summary>
        public IObservable<Tuple<string, bool>> GlobalShouldKillLocustHivesActiveClass => _globalShouldKillLocustHivesControlService
            .OnStatusChangedAsObservable()
            .Select(status => Tuple.Create("active", status == GlobalShouldKillLocustHivesControlStatus.Enable));

        /// <summary>
        /// Posts the click sound event first, then toggles the global control through the service.
        /// </summary>
        public void ToggleGlobalShouldKillLocustHives()
        {
            FabricEventManager.PostEvent(FabricEventName.ClickButton);
            _globalShouldKillLocustHivesControlService.Toggle();
        }

        /// <summary>
        /// Because this is returned as a function, the text is localized each time it is invoked
        /// rather than once at binding.
        /// </summary>
        public Func<string> GlobalShouldKillLocustHivesDescription => () => ShouldKillAllLocustHivesButtonDescriptionLocaKey.Localize();
    }
}
