/*
 * Tiers are chained: each one knows the tier before it and the center's storage it is paid from.
 * An unlock of one tier is forwarded as a change to the tier after it, and from there to every
 * later tier. Every change to the center's resources is a change to every tier as well, since
 * affordability depends on it.
 */
using System;
using RALVALOR.Core.Balancings.Tiers;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;

namespace RALVALOR.Core.Models.Tiers
{
    /// <summary>
    /// A tier, paid from the center's account: whether it can be unlocked changes with the tier before it and with
    /// the center's resources.
    /// </summary>
    public class Tier : ITier
    {
        private readonly GameTierBalancing _definition;
        private readonly Tier _previous;
        private readonly IResourceStorage _center;
        private readonly Subject<ITier> _changed = new();

        public Tier(GameTierBalancing definition, Tier previous, IResourceStorage center)
        {
            _definition = definition;
            _previous = previous;
            _center = center;
            // Only the previous tier's own subject is forwarded here; each tier subscribes to the
            // center itself in OnChangedAsObservable.
            _previous?._changed.Subscribe(_ => _changed.OnNext(this));
        }

        public TierId Id => _definition.Id;

        public Resources CostsToUnlock => _definition.CostsToUnlock;

        public bool IsUnlocked { get; private set; }

        /// <summary>
        /// For example, Tier2 cannot be unlocked while Tier1 is locked, even if the center has its
        /// costs.
        /// </summary>
        public bool CanBeUnlocked => !IsUnlocked && (_previous == null || _previous.IsUnlocked) && _center.Has(CostsToUnlock);

        public void Unlock()
        {
            // A second unlock publishes nothing.
            if (IsUnlocked)
            {
                return;
            }

            IsUnlocked = true;
            _changed.OnNext(this);
        }

        /// <summary>
        /// Emits this tier on every change to the center's resources and on every unlock of this
        /// tier or an earlier one.
        /// </summary>
        public IObservable<ITier> OnChangedAsObservable() => _center.OnChangedAsObservable().Select(_ => (ITier)this).Merge(_changed);
    }
}
