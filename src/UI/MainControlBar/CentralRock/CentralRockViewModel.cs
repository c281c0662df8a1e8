/*
 * Holds the view-model state for the central rock. It combines the current time of day with
 * whether an eclipse is running into one stream. From that stream it derives the CSS classes for
 * the rock painting and a tooltip that is localized only when it is read. Clicking the rock posts
 * a dialog sound and focuses the fire. When cheats are enabled, the tooltip also lists them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Cheats;
using UniRx;

namespace RALVALOR.Game.UI.MainControlBar.CentralRock
{
    public class CentralRockViewModel
    {
        private readonly ISunlightService _sunlightService;
        private readonly IDisasterService _disasterService;
        private readonly ICheatService _cheatService;
        private readonly ITheFireService _theFireService;

        public CentralRockViewModel(ISunlightService sunlightService, IDisasterService disasterService,
            ICheatService cheatService, ITheFireService theFireService)
        {
            _sunlightService = sunlightService;
            _disasterService = disasterService;
            _cheatService = cheatService;
            _theFireService = theFireService;
        }

        public IObservable<IEnumerable<string>> RockPaintingClass =>
            TimeOfDayAndDisaster.Select(GetRockPaintingClassNames);

        /// <summary>
        /// Always yields "rock-painting" first and the kebab-case time of day last. During an
        /// eclipse, "disaster-eclipse" is yielded between them, giving three classes instead of
        /// two.
        /// </summary>
        private static IEnumerable<string> GetRockPaintingClassNames(Tuple<TimeOfDay, bool> tuple)
        {
            var (timeOfDay, eclipse) = tuple;
            yield return "rock-painting";
            if (eclipse) yield return $"disaster-eclipse";
            yield return timeOfDay.ToKebabCase();
        }

        public IObservable<Func<string>> RockPaintingDescription =>
            TimeOfDayAndDisaster.Select(GetRockPaintingDescription);

        /// <summary>
        /// Returns a function rather than a string, so the text is localized when the function is
        /// invoked. During an eclipse, the eclipse's name and description replace those of the time
        /// of day. The cheat list is appended in both cases.
        /// </summary>
        private Func<string> GetRockPaintingDescription(Tuple<TimeOfDay, bool> tuple)
        {
            var (timeOfDay, eclipse) = tuple; 
            return eclipse
                ? () => $"{DisasterType.Eclipse.ToNameLocaKey().Localize().ToWhite()}\n{DisasterType.Eclipse.ToDescriptionLocaKey().Localize()}" + CheatsDescription
                : () => $"{timeOfDay.ToNameLocaKey().Localize().ToWhite()}\n{timeOfDay.ToDescriptionLocaKey().Localize()}" + CheatsDescription;
        }

        /// <summary>
        /// Empty when cheats are disabled. Otherwise it adds a blank line, a white "Cheats" heading
        /// and one localized cheat per line.
        /// </summary>
        private string CheatsDescription
        {
            get
            {
                if (!_cheatService.Enabled) return string.Empty;

                var cheats = string.Join("\n", _cheatService.Cheats.Select(cheat => cheat.Localize()));
                return "\n\n" + "Cheats".ToWhite() + "\n" + cheats;
            }
        }

        public void CentralRockClick()
        {
            FabricEventManager.PostEvent(FabricEventName.DialogOpen);
            _theFireService.TheFire.Focus();
        }

        /// <summary>
        /// CombineLatest emits only after both sources have produced a value. Because the eclipse
        /// side is seeded by StartWith, the first pair waits only on the time-of-day stream.
        /// </summary>
        private IObservable<Tuple<TimeOfDay, bool>> TimeOfDayAndDisaster => _sunlightService.OnTimeOfDayChangedAsObservable()
            .CombineLatest(EclipseTriggeredObservable, Tuple.Create)
            .SynchronizeWithTick();

        /// <summary>
        /// Emits true for each triggered eclipse and false for each ended eclipse, and other
        /// disaster types are filtered out. StartWith(IsEclipse) is applied to the triggered branch
        /// before the Merge, so the state at subscription time comes first.
        /// </summary>
        private IObservable<bool> EclipseTriggeredObservable =>
            _disasterService.OnDisasterTriggeredAsObservable()
                .Select(disaster => disaster.DisasterType).Where(type => type == DisasterType.Eclipse).Select(_ => true)
                .StartWith(IsEclipse)
                .Merge(_disasterService.OnDisasterEndedAsObservable()
                    .Select(disaster => disaster.DisasterType).Where(type => type == DisasterType.Eclipse).Select(_ => false));

        /// <summary>
        /// True only when a current disaster is present and its value is Eclipse.
        /// </summary>
        private bool IsEclipse
        {
            get
            {
                var disaster = _disasterService.CurrentDisaster;
                return disaster is { IsPresent: true, Value: DisasterType.Eclipse };
            }
        }
    }
}
