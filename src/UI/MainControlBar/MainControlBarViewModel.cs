/*
 * Root view model of the main control bar. It holds the services injected through its constructor
 * and gives out child view models for the bar's parts, each built from only the services it needs.
 * It also exposes a fade-out class toggle and a transition duration, both driven by the camera
 * controller's strategy-view transition. Every child property builds a new object on each read, so
 * a caller should read each one once and keep the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.GlobalFireControl;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.Timeline;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Game.Cheats;
using RALVALOR.Game.UI.MainControlBar.CentralRock;
using RALVALOR.Game.UI.MainControlBar.Clock.ClockHand;
using RALVALOR.Game.UI.MainControlBar.Clock.Hours;
using RALVALOR.Game.UI.MainControlBar.Clock.NightHornAutomationClock;
using RALVALOR.Game.UI.MainControlBar.GlobalFireControl;
using RALVALOR.Game.UI.MainControlBar.NightHorn;
using RALVALOR.Game.UI.MainControlBar.Timeline;
using RALVALOR.Game.UI.MainControlBar.UiElementButtons;
using UniRx;
using RALVALOR.Game.Camera;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar
{
    public class MainControlBarViewModel
    {
        private readonly ITimelineService _timelineService;
        private readonly INightHornService _nightHornService;
        private readonly INightHornAutomationService _nightHornAutomationService;
        private readonly IGlobalFireControlService _globalFireControlService;
        private readonly IUIElementService _uiElementService;
        private readonly IUIHighlightService _uiHighlightService;
        private readonly ISunlightService _sunlightService;
        private readonly IDisasterService _disasterService;
        private readonly ICheatService _cheatService;
        private readonly ITickService _tickService;
        private readonly ITheFireService _theFireService;
        private readonly ICameraController _cameraController;

        /// <summary>
        /// The constructor only stores the dependencies, subscribing to or computing nothing. The
        /// services are first used when a property is read.
        /// </summary>
        public MainControlBarViewModel(INightHornService nightHornService,
            INightHornAutomationService nightHornAutomationService,
            ITimelineService timelineService,
            IGlobalFireControlService globalFireControlService,
            IUIElementService uiElementService,
            IUIHighlightService uiHighlightService,
            ISunlightService sunlightService,
            IDisasterService disasterService,
            ICheatService cheatService,
            ITickService tickService,
            ITheFireService theFireService,
            ICameraController cameraController)
        {
            _nightHornService = nightHornService;
            _nightHornAutomationService = nightHornAutomationService;
            _timelineService = timelineService;
            _globalFireControlService = globalFireControlService;
            _uiElementService = uiElementService;
            _uiHighlightService = uiHighlightService;
            _sunlightService = sunlightService;
            _disasterService = disasterService;
            _cheatService = cheatService;
            _tickService = tickService;
            _theFireService = theFireService;
            _cameraController = cameraController;
        }

        /// <summary>
        /// Emits (class name, flag) pairs for the fade-out class. StartWith(false) gives each
        /// subscriber an immediate false, so the class starts removed before the camera reports any
        /// strategy-view change. Each later camera event passes its boolean straight through.
        /// </summary>
        public IObservable<Tuple<string, bool>> FadeOut => _cameraController
            .OnStrategyViewStartChangedAsObservable()
            .StartWith(false)
            .Select(fadeOut => Tuple.Create(FadeOutClassName, fadeOut));

        public string FadeOutClassName => "fade-out";

        /// <summary>
        /// Wraps the strategy camera state's transition duration, taken as seconds, in the
        /// single-entry list form that UI Toolkit's transition-duration style uses. The value is
        /// read when the property is accessed and is not tracked afterwards.
        /// </summary>
        public StyleList<TimeValue> FadeOutDuration => new StyleList<TimeValue>(new List<TimeValue>
        {
            new TimeValue(_cameraController.StrategyCameraState.TransitionDuration, TimeUnit.Second)
        });

        /// <summary>
        /// The night horn model needs the automation service as well as the horn service, because
        /// its tooltip shows the automation schedule.
        /// </summary>
        public NightHornViewModel NightHornViewModel => new NightHornViewModel(_nightHornService, _nightHornAutomationService);

        public TimelineViewModel TimelineViewModel => new TimelineViewModel(_timelineService);

        public GlobalFireControlViewModel GlobalFireControlViewModel => new GlobalFireControlViewModel(_globalFireControlService);

        /// <summary>
        /// The central rock model reads the sunlight, disaster, cheat and fire services. The hours
        /// model below shares the sunlight and disaster services with it.
        /// </summary>
        public CentralRockViewModel CentralRockViewModel => new CentralRockViewModel(_sunlightService, _disasterService, _cheatService, _theFireService);

        public NightHornAutomationHoursViewModel NightHornAutomationHoursViewModel => new NightHornAutomationHoursViewModel(_nightHornAutomationService);

        public HoursViewModel HoursViewModel => new HoursViewModel(_sunlightService, _tickService, _disasterService);

        public ClockHandViewModel ClockHandViewModel => new ClockHandViewModel(_tickService);

        /// <summary>
        /// The buttons model gets the visibility service, used when a button toggles its panel, and
        /// the highlight service, which supplies each button's highlight stream.
        /// </summary>
        public UiElementButtonsViewModel UiElementButtonsViewModel =>
            new UiElementButtonsViewModel(_uiElementService, _uiHighlightService);
    }
}
