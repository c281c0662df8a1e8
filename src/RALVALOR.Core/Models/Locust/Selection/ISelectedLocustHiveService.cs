/*
 * Contract for picking one hive and cycling through the hives, with keys for next and previous.
 */
using System;
using RALVALOR.Core.Models.Locust.Hives;
using UnityEngine;

namespace RALVALOR.Core.Models.Locust.Selection
{
    public interface ISelectedLocustHiveService
    {
        /// <summary>
        /// Whether there is another hive to go to.
        /// </summary>
        bool CanChangeSelection { get; }

        KeyCode SelectNextHotKey { get; }

        KeyCode SelectPreviousHotKey { get; }

        void Select(ILocustHive hive);

        void ClearSelection();

        void SelectNext();

        void SelectPrevious();

        /// <summary>
        /// Each change arrives as the previous and the new hive; either may be null.
        /// </summary>
        IObservable<(ILocustHive Previous, ILocustHive Selected)> OnSelectionChangedAsObservable();
    }
}
