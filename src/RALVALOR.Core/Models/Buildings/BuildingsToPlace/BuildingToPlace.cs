/*
 * Wraps one building type's definition for the build menu and adds the state that changes at run
 * time: cost and disabling modifications, the set of types that stand, whether the type's act is
 * reached and whether an outpost is unlocked. The service feeds in the last three through the
 * Update methods. Each of them, and each change of either modification collection, publishes this
 * object again so that views can recompute CanBePlaced and the costs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    public class BuildingToPlace : IBuildingToPlace
    {
        private readonly BuildingDefinition _definition;
        private readonly Func<float> _refundFraction;
        private readonly Subject<IBuildingToPlace> _changed = new();
        private ISet<BuildingType> _placedTypes = new HashSet<BuildingType>();
        private bool _actReached;
        private bool _outpostUnlocked;

        public BuildingToPlace(BuildingDefinition definition, ActId? requiresAct, Func<float> refundFraction)
        {
            _definition = definition;
            RequiresAct = requiresAct;
            _refundFraction = refundFraction;
            // Turns any change of either modification collection into a change notification of
            // this entry.
            CostsModifications.OnChangedAsObservable().Merge(DisablingModifications.OnChangedAsObservable())
                .Subscribe(_ => _changed.OnNext(this));
        }

        public BuildingType Type => _definition.Type;

        /// <summary>
        /// The costs raised by the sum of the cost modifications (a fraction of them).
        /// </summary>
        public Resources Costs => _definition.Costs.Multiply(1 + CostsModifications.Sum());

        public IModifications CostsModifications { get; } = new ModificationCollection();

        /// <summary>
        /// The refund fraction is fetched on each read, so modification changes apply at once; with
        /// a fraction of 0.5 the refund is half the modified costs.
        /// </summary>
        public Resources Refund => Costs.Multiply(_refundFraction());

        public IBoolModifications DisablingModifications { get; } = new BoolModifications();

        public bool IsVisible => _definition.Visible;

        public bool ComingSoon => _definition.ComingSoon;

        /// <summary>
        /// A limit of 0 means no limit.
        /// </summary>
        public bool HasLimit => Limit > 0;

        public int Limit => _definition.Limit;

        public bool MustBeInOutpost => _definition.MustBeInOutpost;

        public bool MustBePlacedInCenter => _definition.MustBePlacedInCenter;

        public bool OutpostMustHaveBeenUnlockedFulfilled => !_definition.OutpostMustHaveBeenUnlocked || _outpostUnlocked;

        public IEnumerable<BuildingType> Requires => _definition.Requires;

        /// <summary>
        /// The act that unlocks the type.
        /// </summary>
        public ActId? RequiresAct { get; }

        /// <summary>
        /// True for a type with no requirements, because All over an empty list is true.
        /// </summary>
        public bool RequiresFulfilled => Requires.All(_placedTypes.Contains);

        /// <summary>
        /// A type that no act unlocks counts as fulfilled from the start.
        /// </summary>
        public bool RequiresActFulfilled => RequiresAct == null || _actReached;

        public bool CanBePlaced => !ComingSoon && !DisablingModifications.IsEnabled && RequiresFulfilled &&
                                   RequiresActFulfilled && OutpostMustHaveBeenUnlockedFulfilled;

        /// <summary>
        /// The types of the buildings that stand now.
        /// </summary>
        public void UpdatePlacedTypes(ISet<BuildingType> placedTypes)
        {
            // The set is kept by reference; the service passes one set, shared by all entries, on
            // each change.
            _placedTypes = placedTypes;
            _changed.OnNext(this);
        }

        /// <summary>
        /// The act the tribe is in now (acts follow in the order of their values).
        /// </summary>
        public void UpdateCurrentAct(ActId currentAct)
        {
            // An act at or before the current one counts as reached. Without a required act this
            // stays false, which RequiresActFulfilled covers with its null check.
            _actReached = RequiresAct is { } act && act <= currentAct;
            _changed.OnNext(this);
        }

        public void UpdateOutpostUnlocked(bool outpostUnlocked)
        {
            _outpostUnlocked = outpostUnlocked;
            _changed.OnNext(this);
        }

        public IObservable<IBuildingToPlace> OnChangedAsObservable()
        {
            // New subscribers get the current state at once.
            return _changed.StartWith(this);
        }
    }
}
