using System;
using UnityEngine;

namespace RALVALOR.Core.Models.GlobalFireControl
{
    /// <summary>
    /// Puts out or lights all the tribe's fires at once.
    /// </summary>
    public interface IGlobalFireControlService
    {
        KeyCode Hotkey { get; }

        /// <summary>
        /// Fires can always be put out; lighting them needs one that can burn.
        /// </summary>
        bool CanBeToggled { get; }

        void Toggle();

        /// <summary>
        /// The status now, then each change.
        /// </summary>
        IObservable<GlobalFireControlStatus> OnStatusChangedAsObservable();
    }
}
