/*
 * Holds the selected caravan together with the one selected before it in one reactive property, so
 * subscribers get the pair on subscribing and on each change. Selecting, clearing and stepping all
 * go through Select. The constructor watches each newly created caravan and clears the selection
 * when the selected one is destroyed.
 */
using System;
using System.Linq;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Caravan
{
    public class SelectedCaravanService : ISelectedCaravanService
    {
        private readonly ICaravanService _caravanService;
        private readonly ReactiveProperty<(ICaravan Previous, ICaravan Selected)> _selection = new();

        public SelectedCaravanService(ICaravanService caravanService)
        {
            _caravanService = caravanService;
            caravanService.OnCaravanCreatedAsObservable()
                .Subscribe(caravan => caravan.OnDestroyedAsObservable()
                    .Where(_ => caravan == Selected)
                    .Subscribe(_ => ClearSelection()));
        }

        public ICaravan Selected => _selection.Value.Selected;

        public KeyCode SelectNextHotKey => KeyCode.Period;

        public KeyCode SelectPreviousHotKey => KeyCode.Comma;

        public bool CanChangeSelection => _caravanService.Caravans.Count > 1;

        public void Select(ICaravan caravan)
        {
            // The current selection becomes Previous, so clearing after selecting X yields (X,
            // null).
            _selection.Value = (Selected, caravan);
        }

        public void ClearSelection()
        {
            Select(null);
        }

        public void SelectNext()
        {
            SelectAtOffset(1);
        }

        public void SelectPrevious()
        {
            SelectAtOffset(-1);
        }

        public IObservable<(ICaravan Previous, ICaravan Selected)> OnSelectionChangedAsObservable()
        {
            return _selection;
        }

        private void SelectAtOffset(int offset)
        {
            // Steps within a snapshot of the service's caravans; an empty list leaves the
            // selection untouched instead of calling AtOffset.
            var caravans = _caravanService.Caravans.ToList();
            if (caravans.Count == 0)
            {
                return;
            }

            Select(caravans.AtOffset(Selected, offset));
        }
    }
}
