using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Quadrants.Focusing
{
    /// <summary>
    /// Moves the camera from one unlocked quadrant to the next.
    /// </summary>
    public interface IQuadrantFocusService
    {
        /// <summary>
        /// Whether there is more than one unlocked quadrant.
        /// </summary>
        bool FocusingPossible { get; }

        KeyCode FocusNextHotKey { get; }

        KeyCode FocusPreviousHotKey { get; }

        IObservable<bool> OnFocusingPossibleChangedAsObservable();

        void FocusNext();

        void FocusPrevious();
    }
}
