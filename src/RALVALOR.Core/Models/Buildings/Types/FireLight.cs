using System;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The light of a fire: the player sets its radius, and while it burns it burns wood of its quadrant over time,
    /// more the wider it is. Without the wood it goes out and cannot be lit again until there is enough.
    /// </summary>
    public class FireLight : ILightEmitting
    {
        private readonly FireLightDefinition _definition;
        private readonly Activatable _activatable;
        private readonly IResourceStorage _account;
        private readonly IResourceDeductionOverTimeService _deductions;
        private readonly QuadrantId _quadrantId;
        private readonly Subject<ILightEmitting> _changed = new();
        private readonly Subject<ILightEmitting> _radiusChanged = new();
        private int _radius;
        private ResourceDeductionOverTime _burning;

        public FireLight(FireLightDefinition definition, Activatable activatable, IResourceStorage account,
            IResourceDeductionOverTimeService deductions, QuadrantId quadrantId)
        {
            _definition = definition;
            _activatable = activatable;
            _account = account;
            _deductions = deductions;
            _quadrantId = quadrantId;
            _radius = definition.MinRadius;
            activatable.OnChangedAsObservable().Subscribe(_ => _changed.OnNext(this));
        }

        public int Radius
        {
            get => _radius;
            set
            {
                _radius = Math.Clamp(value, _definition.MinRadius, _definition.MaxRadius);
                _radiusChanged.OnNext(this);
                _changed.OnNext(this);
            }
        }

        public bool CanIncrementRadius => Radius < _definition.MaxRadius;

        public bool CanDecrementRadius => Radius > _definition.MinRadius;

        public IModifications InnerRadiusModifications { get; } = new ModificationCollection();

        public IModifications OuterRadiusModifications { get; } = new ModificationCollection();

        /// <summary>
        /// The radius the light reaches, widened by the outer radius modifications.
        /// </summary>
        public int OuterRadius => Radius + (int)OuterRadiusModifications.Sum();

        public IBoolModifications IsForcedInactiveModifications { get; } = new BoolModifications();

        public bool IsForcedInactive => IsForcedInactiveModifications.IsEnabled;

        public bool Active => _activatable.Active && !IsForcedInactive;

        /// <summary>
        /// The radius that is lit now: none while the fire does not burn.
        /// </summary>
        public int EffectiveRadius => Active ? OuterRadius : 0;

        public int BurnIntervalInTicks => _definition.BurnIntervalInTicks;

        public IModifications BurningCostsInWoodModifications { get; } = new ModificationCollection();

        /// <summary>
        /// Modifications that only apply while the radius is one.
        /// </summary>
        public IModifications BurningCostsInWoodRadiusOneModifications { get; } = new ModificationCollection();

        public float BurningCostInWood => _definition.BurningCostInWoodPerRadius * Radius *
                                          (1 + BurningCostsInWoodModifications.Sum() +
                                           (Radius == 1 ? BurningCostsInWoodRadiusOneModifications.Sum() : 0));

        public bool EnoughWoodToActivate => _account.Has(ResourceType.Wood, BurningCostInWood);

        /// <summary>
        /// A tick passes: a burning fire goes out when its quadrant lacks a tick's share of its burning cost, else it
        /// has a Fire deduction of wood at its burning cost per interval, which the deductions take tick by tick after
        /// the buildings; an out fire has none.
        /// </summary>
        public void Tick()
        {
            float woodPerTick = BurningCostInWood / BurnIntervalInTicks;
            if (Active && !_account.Has(ResourceType.Wood, woodPerTick))
            {
                _activatable.SetActive(false);
            }

            float woodPerHour = woodPerTick * Time.Tick.RoundsPerHour;
            if (Active)
            {
                _burning ??= _deductions.Start(_quadrantId, ResourceType.Wood, ResourceDeductionReason.Fire, woodPerHour);
                _burning.DeductionPerHour = woodPerHour;
            }
            else if (_burning != null)
            {
                _deductions.Stop(_burning);
                _burning = null;
            }

            _activatable.CanBeActivated = _activatable.Active || EnoughWoodToActivate;
        }

        /// <summary>
        /// This, after each change.
        /// </summary>
        public IObservable<ILightEmitting> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        public IObservable<ILightEmitting> OnRadiusChangedAsObservable()
        {
            return _radiusChanged.StartWith(this);
        }

        public IObservable<int> OnEffectiveRadiusChangedAsObservable()
        {
            return OnChangedAsObservable().Select(light => light.EffectiveRadius);
        }
    }
}
