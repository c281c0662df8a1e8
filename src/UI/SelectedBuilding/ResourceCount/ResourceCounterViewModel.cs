/*
 * Exposes a building's resource counter as text observables and a resource icon class.
 */
using System;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.ResourceCount
{
    public class ResourceCounterViewModel
    {
        private readonly IBuilding _building;
        
        public ResourceCounterViewModel(IBuilding building)
        {
            _building = building;
        }
        
        public bool HasResourceCounter => _building is IResourceCountingBuilding;
        
        /// <summary>
        /// This is a direct cast, so it throws for buildings that fail HasResourceCounter; the
        /// members below must only be read after that check.
        /// </summary>
        private IResourceCountingBuilding ResourceCountingBuilding => (IResourceCountingBuilding)_building;
        private ResourceCounter ResourceCounter => ResourceCountingBuilding.ResourceCounter;

        public string ResourceIconClassName => ResourceCountingBuilding.ResourceType.ToIconClass();
        
        /// <summary>
        /// The emitted value is ignored: on each change the count is re-read from the counter and
        /// formatted as text.
        /// </summary>
        public IObservable<string> Original => ResourceCounter.OnCountChangedAsObservable().Select(_ => $"{ResourceCounter.OriginalCount}");
        public IObservable<string> Current => ResourceCounter.OnCountChangedAsObservable().Select(_ => $"{ResourceCounter.Count}");
    }
}
