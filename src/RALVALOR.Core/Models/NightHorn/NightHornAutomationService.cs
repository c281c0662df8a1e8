using System;
using UniRx;

namespace RALVALOR.Core.Models.NightHorn
{
    public class NightHornAutomationService : INightHornAutomationService
    {
        private const int HoursPerDay = 24;

        private readonly INightHornService _nightHornService;
        private readonly Subject<INightHornAutomationService> _changed = new();
        private bool _enabled;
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
                _startHour = (value % HoursPerDay + HoursPerDay) % HoursPerDay;
                _changed.OnNext(this);
            }
        }

        public int EndHour
        {
            get => _endHour;
            set
            {
                _endHour = (value % HoursPerDay + HoursPerDay) % HoursPerDay;
                _changed.OnNext(this);
            }
        }

        /// <summary>
        /// A new hour of the day began: at the start hour the horn goes on, at the end hour off.
        /// </summary>
        public void OnHourChanged(int hour)
        {
            if (!Enabled)
            {
                return;
            }

            NightHornStatus wanted = hour == StartHour ? NightHornStatus.On
                : hour == EndHour ? NightHornStatus.Off
                : _nightHornService.Status;
            if (wanted != _nightHornService.Status)
            {
                _nightHornService.Toggle(NightHornMode.Trigger);
            }
        }

        public IObservable<INightHornAutomationService> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }
    }
}
