/*
 * Holds the fixed data for one hour of the night horn range, including the hours where the range
 * starts and ends.
 */
using RALVALOR.Core.Util;
using UnityEngine;

namespace RALVALOR.Game.UI.MainControlBar.Clock.NightHornAutomationClock
{
    public class NightHornAutomationHourViewModel
    {
        private readonly int _hour;
        private readonly int _startHour;
        private readonly int _endHour;

        public NightHornAutomationHourViewModel(int hour, int startHour, int endHour)
        {
            _hour = hour;
            _startHour = startHour;
            _endHour = endHour;
        }

        public int Rotation => _hour * 15;
        public string VariationClassName => $"variation-{_hour % 3 + 1}";

        public bool IsFirstOrLast => IsFirst || IsLast;
        /// <summary>
        /// When one hour is both first and last (a one-hour range), "first" is returned.
        /// </summary>
        public string FirstOrLastClassName => IsFirst ? "first" : IsLast ? "last" : string.Empty;

        private bool IsFirst => _hour == _startHour;
        
        /// <summary>
        /// The end hour is exclusive, so the last marked hour is the one before it, wrapping past
        /// midnight. For example, end 6 gives 5 and end 0 gives 23.
        /// </summary>
        private bool IsLast => _hour == (_endHour - 1 + 24) % 24;
    }
}
