using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Locust.Hives;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Locust.Selection
{
    /// <summary>
    /// The hive the player selected (tagged so); it is unselected when it is destroyed. A new observer of the selection
    /// gets the current one at once.
    /// </summary>
    public class SelectedLocustHiveService : ISelectedLocustHiveService
    {
        private readonly ILocustHiveService _locustHiveService;
        private readonly ReactiveProperty<(ILocustHive Previous, ILocustHive Selected)> _selectionChanged = new();
        private ILocustHive _selected;

        public SelectedLocustHiveService(ILocustHiveService locustHiveService)
        {
            _locustHiveService = locustHiveService;
            locustHiveService.OnAnyHiveDestroyedAsObservable()
                .Where(destruction => destruction.Hive == _selected)
                .Subscribe(_ => ClearSelection());
        }

        public bool CanChangeSelection => _locustHiveService.Count > 1;

        public KeyCode SelectNextHotKey => KeyCode.E;

        public KeyCode SelectPreviousHotKey => KeyCode.Q;

        public void Select(ILocustHive hive)
        {
            if (hive == _selected)
            {
                return;
            }

            ILocustHive previous = _selected;
            previous?.Tags.Remove(Tag.Selected);
            _selected = hive;
            hive?.Tags.Add(Tag.Selected);
            _selectionChanged.Value = (previous, hive);
        }

        public void ClearSelection()
        {
            Select(null);
        }

        public void SelectNext()
        {
            SelectBy(1);
        }

        public void SelectPrevious()
        {
            SelectBy(-1);
        }

        public IObservable<(ILocustHive Previous, ILocustHive Selected)> OnSelectionChangedAsObservable()
        {
            return _selectionChanged;
        }

        /// <summary>
        /// Selects the hive the offset away from the selected one, round the list; from none, the first or the last.
        /// </summary>
        private void SelectBy(int offset)
        {
            IReadOnlyList<ILocustHive> hives = _locustHiveService.Hives;
            if (hives.Count == 0)
            {
                return;
            }

            int index = hives.ToList().IndexOf(_selected);
            if (index < 0 && offset < 0)
            {
                index = 0;
            }

            Select(hives[(index + offset + hives.Count) % hives.Count]);
        }
    }
}
