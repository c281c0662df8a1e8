using System;

namespace RALVALOR.Core.Models.NightHorn
{
    /// <summary>
    /// Blows the horn by itself at the start hour and again at the end hour.
    /// </summary>
    public interface INightHornAutomationService
    {
        bool Enabled { get; set; }

        /// <summary>
        /// An hour of the day, 0 to 23.
        /// </summary>
        int StartHour { get; set; }

        int EndHour { get; set; }

        /// <summary>
        /// This, now and after each change of the settings.
        /// </summary>
        IObservable<INightHornAutomationService> OnChangedAsObservable();
    }
}
