using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Caravan
{
    public interface ISelectedCaravanService
    {
        ICaravan Selected { get; }

        KeyCode SelectNextHotKey { get; }

        KeyCode SelectPreviousHotKey { get; }

        /// <summary>
        /// Whether there is another caravan to select.
        /// </summary>
        bool CanChangeSelection { get; }

        void Select(ICaravan caravan);

        void ClearSelection();

        void SelectNext();

        void SelectPrevious();

        /// <summary>
        /// The previous and the current selection, now and on each change.
        /// </summary>
        IObservable<(ICaravan Previous, ICaravan Selected)> OnSelectionChangedAsObservable();
    }
}
