/*
 * Turns a building's progress into observables for a bar width and a percentage label, plus the
 * icon class of the resource it produces.
 */
using System;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.ProgressBar
{
    public class ProgressBarViewModel
    {
        /// <summary>
        /// Null when the building does not implement IHasProgress; GrowthBarWidth,
        /// ProgressPercentage and ResourceIconClassName must not be read in that case.
        /// </summary>
        private readonly IHasProgress _progress;
        private readonly IBuilding _building;

        public ProgressBarViewModel(IBuilding building)
        {
            _building = building;
            
            if (building is IHasProgress progress)
            {
                _progress = progress;
            }
        }

        public bool HasProgress => _building is IHasProgress;
        
        /// <summary>
        /// Each read builds a new pipeline on the progress-changed stream. The ratio is scaled to
        /// the range 0 to 100 and clamped, so progress past its maximum still gives a full width.
        /// </summary>
        public IObservable<StyleLength> GrowthBarWidth => _progress.OnProgressChangedAObservable()
            .Select(progress => 100 * (progress.Progress / progress.MaxProgress))
            .Select(value => Mathf.Clamp(value, 0, 100))
            .Select(value => new StyleLength(new Length(value, LengthUnit.Percent)));

        public IObservable<string> ProgressPercentage => _progress.OnProgressChangedAObservable()
            .Select(progress => 100 * (progress.Progress / progress.MaxProgress))
            .Select(value => Mathf.Clamp(value, 0, 100))
            .Select(value => $"{value:0}%");

        public string ResourceIconClassName => _progress.OutcomeResourceType.ToIconClass();
    }
}
