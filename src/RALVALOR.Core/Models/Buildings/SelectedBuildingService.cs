/*
 * Derives the selection from the buildings' Selected tags. Each placed building's tag stream feeds
 * OnTagsChanged, which keeps one building tagged at most: tagging another moves the selection
 * there and untags the previous one, and untagging the current one clears the selection and hides
 * the panel. Hiding the panel from elsewhere removes the tag and so takes the same path.
 * SelectNext and SelectPrevious only tag a neighbour and leave the rest to OnTagsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// Follows the <see cref="Tag.Selected"/> of the buildings: the last one tagged is the selected one and its panel
    /// is shown; closing the panel deselects it.
    /// </summary>
    public class SelectedBuildingService : ISelectedBuildingService
    {
        private readonly IBuildingService _buildingService;
        private readonly IUIElementService _uiElementService;
        /// <summary>
        /// Starts as (null, null), which OnBuildingSelectedAsObservable filters out.
        /// </summary>
        private readonly ReactiveProperty<(IBuilding Previous, IBuilding Current)> _selection = new();

        public SelectedBuildingService(IBuildingService buildingService, IUIElementService uiElementService)
        {
            _buildingService = buildingService;
            _uiElementService = uiElementService;
            // Only buildings placed after this service is built are followed.
            buildingService.OnBuildingPlacedAsObservable().Subscribe(building => building.Tags
                .OnTagsChangedAObservable()
                .Subscribe(tags => OnTagsChanged(building, tags)));
            uiElementService.OnUIElementHiddenAsObservable()
                .Where(id => id == UIElementId.SelectedBuilding)
                .Subscribe(_ => Current?.Tags.Remove(Tag.Selected));
        }

        public Optional<IBuilding> SelectedBuilding => Current == null ? Optional.Empty<IBuilding>() : Optional.Of(Current);

        public KeyCode SelectNextHotKey => KeyCode.E;

        public KeyCode SelectPreviousHotKey => KeyCode.Q;

        private IBuilding Current => _selection.Value.Current;

        /// <summary>
        /// Selects the building placed after the selected one (the first after the last).
        /// </summary>
        public void SelectNext()
        {
            SelectNeighbour(1);
        }

        public void SelectPrevious()
        {
            SelectNeighbour(-1);
        }

        public IObservable<(IBuilding Previous, IBuilding Current)> OnBuildingSelectedAsObservable()
        {
            return _selection.Where(selection => selection.Previous != null || selection.Current != null);
        }

        private void SelectNeighbour(int step)
        {
            IReadOnlyList<IBuilding> buildings = _buildingService.Buildings;
            if (buildings.Count == 0)
            {
                return;
            }

            // The neighbour is only tagged. OnTagsChanged then selects it and untags the one
            // before.
            buildings.AtOffset(Current, step).Tags.Add(Tag.Selected);
        }

        private void OnTagsChanged(IBuilding building, ISet<Tag> tags)
        {
            IBuilding previous = Current;
            if (tags.Contains(Tag.Selected) && previous != building)
            {
                // The selection is set before the previous building is untagged. When that
                // untagging comes back through OnTagsChanged, Current is already the new building,
                // so the else branch does not hide the panel.
                _selection.Value = (previous, building);
                previous?.Tags.Remove(Tag.Selected);
                _uiElementService.ShowUiElement(UIElementId.SelectedBuilding);
            }
            else if (!tags.Contains(Tag.Selected) && previous == building)
            {
                // Publishes (building, null), which tells observers that nothing is selected now.
                _selection.Value = (building, null);
                _uiElementService.HideUiElement(UIElementId.SelectedBuilding);
            }
        }
    }
}
