/*
 * Adds up the resources delivered to one district, turns them into a progress from 0 to 1 against
 * the required amount, and raises the defined constructs as the progress reaches their thresholds.
 * DeliverResource is the only path that changes this state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Monument.Districts.BuilderRegistration;
using RALVALOR.Core.Models.Monument.Districts.Constructs;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Districts
{
    public class MonumentDistrict : IMonumentDistrict
    {
        private readonly MonumentDistrictDefinition _definition;
        private readonly List<MonumentDistrictConstruct> _constructs = new();
        private readonly ReactiveProperty<float> _progress = new();
        private readonly Subject<MonumentDistrictConstruct> _constructPlaced = new();
        private readonly Subject<float> _resourcesDelivered = new();

        public MonumentDistrict(MonumentDistrictDefinition definition, Position monumentCenter)
        {
            _definition = definition;
            Center = definition.Offset.From(monumentCenter);
        }

        public MonumentDistrictType DistrictType => _definition.Type;

        public ResourceType ResourceType => DistrictType.ToResourceType();

        public Position Center { get; }

        /// <summary>
        /// Returns a copy, so callers cannot change the placed list.
        /// </summary>
        public IReadOnlyList<MonumentDistrictConstruct> Constructs => _constructs.ToArray();

        public IDistrictAgentRegistration AgentRegistration { get; } = new DistrictAgentRegistration();

        public float DeliveredResources { get; private set; }

        public float BuilderLoad => _definition.BuilderLoad;

        public float Progress => _progress.Value;

        /// <summary>
        /// Adds the delivery and raises the constructs whose progress is now reached.
        /// </summary>
        public void DeliverResource(float amount)
        {
            DeliveredResources += amount;
            // Fires before Progress is updated, so subscribers here still read the old progress.
            _resourcesDelivered.OnNext(amount);
            // Capped at 1: required 100 and delivered 120 give 1. With required 0, any positive
            // delivery gives 1.
            _progress.Value = Math.Min(1, DeliveredResources / _definition.RequiredResources);
            // Goes through the definitions in list order after those already placed; the first one
            // not yet reached stops the scan, even if later ones have lower thresholds. Thresholds
            // 0.2, 0.5 and 0.9 with progress 0.6 place the first two. Placed constructs are never
            // removed.
            foreach (MonumentDistrictConstructDefinition construct in _definition.Constructs
                         .Skip(_constructs.Count)
                         .TakeWhile(construct => construct.Progress <= Progress)
                         .ToList())
            {
                _constructs.Add(construct.ToConstruct(Center));
                // Fired after adding, so subscribers already find the construct in Constructs.
                _constructPlaced.OnNext(_constructs[^1]);
            }
        }

        public IObservable<MonumentDistrictConstruct> OnConstructPlacedAsObservable()
        {
            return _constructPlaced;
        }

        public IObservable<float> OnProgressChangedAsObservable()
        {
            return _progress;
        }

        public IObservable<float> OnResourcesDeliveredAsObservable()
        {
            return _resourcesDelivered;
        }
    }
}
