/*
 * Switches the night horn on and off by the clock. On each tick that begins an hour, and only
 * while enabled, it compares the hour with the start and end hours and silently toggles the horn
 * service when its status differs from the wanted one. Every settings change is wrapped into the
 * range of a day and published, and the settings are saved to and restored from the game data.
 */
using System;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.NightHorn
{
    public class NightHornAutomationService : INightHornAutomationService, ITimeDependent, IPersistentService
    {
        private readonly INightHornService _nightHornService;
        private readonly Subject<INightHornAutomationService> _changed = new();
        private bool _enabled;
        /// <summary>
        /// By default the horn runs from hour 20, across midnight, to hour 6.
        /// </summary>
        private int _startHour = 20;
        private int _endHour = 6;

        public NightHornAutomationService(INightHornService nightHornService)
        {
            _nightHornService = nightHornService;
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                _changed.OnNext(this);
            }
        }

        public int StartHour
        {
            get => _startHour;
            set
            {
                // The double modulo wraps any int into 0 to HoursPerDay-1, negatives included.
                // With 24 hours, -1 becomes 23 and 25 becomes 1.
                _startHour = (value % Tick.HoursPerDay + Tick.HoursPerDay) % Tick.HoursPerDay;
                _changed.OnNext(this);
            }
        }

        public int EndHour
        {
            get => _endHour;
            set
            {
                _endHour = (value % Tick.HoursPerDay + Tick.HoursPerDay) % Tick.HoursPerDay;
                _changed.OnNext(this);
            }
        }

        /// <summary>
        /// When a new hour of the day begins: at the start hour the horn goes on, at the end hour off.
        /// </summary>
        public void DoTick(Tick tick)
        {
            // Only ticks on an hour boundary pass, so each hour is checked once.
            if (!Enabled || tick.Round % Tick.RoundsPerHour != 0)
            {
                return;
            }

            // Hours other than the start and end hours keep the current status, so a manual toggle
            // stays until the next start or end hour. If StartHour equals EndHour, the start check
            // wins and the horn is turned on.
            NightHornStatus wanted = tick.Hours == StartHour ? NightHornStatus.On
                : tick.Hours == EndHour ? NightHornStatus.Off
                : _nightHornService.Status;
            if (wanted != _nightHornService.Status)
            {
                // Trigger switches the horn without playing its sound.
                _nightHornService.Toggle(NightHornMode.Trigger);
            }
        }

        public IObservable<INightHornAutomationService> OnChangedAsObservable()
        {
            // StartWith hands each new subscriber the current settings at once.
            return _changed.StartWith(this);
        }

        public void WriteTo(GameData gameData)
        {
            gameData.buildings.nightHornAutomation = Enabled;
            gameData.buildings.nightHornStartHour = StartHour;
            gameData.buildings.nightHornEndHour = EndHour;
        }

        public void ReadFrom(GameData gameData)
        {
            // Restoring goes through the setters, so the values are wrapped again and three change
            // notifications fire.
            Enabled = gameData.buildings.nightHornAutomation;
            StartHour = gameData.buildings.nightHornStartHour;
            EndHour = gameData.buildings.nightHornEndHour;
        }
    }
}
