/*
 * Holds the fixed data for one hour marker on the clock face.
 */
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Util;

namespace RALVALOR.Game.UI.MainControlBar.Clock.Hours
{
    public class HourViewModel
    {
        private readonly int _hour;
        private readonly TimeOfDay _timeOfDay;

        public HourViewModel(int hour, TimeOfDay timeOfDay)
        {
            _hour = hour;
            _timeOfDay = timeOfDay;
        }

        /// <summary>
        /// At 15 degrees per hour, 24 hours fill 360 degrees. For example, hour 7 is placed at 105
        /// degrees with class variation-2 (7 % 3 + 1).
        /// </summary>
        public int Rotation => _hour * 15;
        public string HourClassName => _timeOfDay.ToKebabCase();
        public string VariationClassName => $"variation-{_hour % 3 + 1}";
    }
}
