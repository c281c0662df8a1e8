using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Buildings
{
    public class SelectedBuildingService : ISelectedBuildingService
    {
        private readonly IBuildingService _buildingService;
        private readonly Subject<(IBuilding Previous, IBuilding Current)> _selected = new();

        public SelectedBuildingService(IBuildingService buildingService)
        {
            _buildingService = buildingService;
            buildingService.OnBuildingPlacedAsObservable().Subscribe(building => building.Tags
                .OnTagsChangedAObservable()
                .Subscribe(tags => OnTagsChanged(building, tags)));
        }

        public Optional<IBuilding> SelectedBuilding { get; private set; } = Optional.Empty<IBuilding>();

        public KeyCode SelectNextHotKey => KeyCode.E;

        public KeyCode SelectPreviousHotKey => KeyCode.Q;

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
            return _selected;
        }

        private void SelectNeighbour(int step)
        {
            IReadOnlyList<IBuilding> buildings = _buildingService.Buildings;
            if (buildings.Count == 0)
            {
                return;
            }

            int index = SelectedBuilding.IsPresent ? buildings.ToList().IndexOf(SelectedBuilding.Value) : -1;
            buildings[((index + step) % buildings.Count + buildings.Count) % buildings.Count].Tags.Add(Tag.Selected);
        }

        private void OnTagsChanged(IBuilding building, ISet<Tag> tags)
        {
            IBuilding previous = SelectedBuilding.IsPresent ? SelectedBuilding.Value : null;
            if (tags.Contains(Tag.Selected) && previous != building)
            {
                SelectedBuilding = Optional.Of(building);
                previous?.Tags.Remove(Tag.Selected);
                _selected.OnNext((previous, building));
            }
            else if (!tags.Contains(Tag.Selected) && previous == building)
            {
                SelectedBuilding = Optional.Empty<IBuilding>();
                _selected.OnNext((previous, null));
            }
        }
    }
}
