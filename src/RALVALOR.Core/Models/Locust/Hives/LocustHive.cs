/*
 * Holds one hive's state: the tiles it covers, its health, and a one-shot destroyed event. Damage
 * lowers health, clamped at 0, and destroys the hive with PlayerAction when health reaches 0.
 * LocustHiveService calls the internal Destroy with Cleared. Once the hive is destroyed, further
 * Damage and Destroy calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace RALVALOR.Core.Models.Locust.Hives
{
    public class LocustHive : ILocustHive
    {
        private readonly ReactiveProperty<float> _health;
        private readonly Subject<(ILocustHive Hive, LocustHiveDestroyReason Reason)> _destroyed = new();
        private bool _isDestroyed;

        public LocustHive(int id, Position center, float maxHealth)
        {
            Id = id;
            Center = center;
            // The center comes first, then its neighbours; these positions are not checked against
            // the map.
            Positions = center.NeighbouringPositions.Prepend(center).ToList();
            MaxHealth = maxHealth;
            _health = new ReactiveProperty<float>(maxHealth);
        }

        public int Id { get; }

        public Position Center { get; }

        public IEnumerable<Position> Positions { get; }

        public Tags Tags { get; } = new();

        public float Health => _health.Value;

        public float MaxHealth { get; }

        public IEnumerable<Position> GetNearbyPositionsForAttacking(Position attackerPosition)
        {
            // Builds the ring just outside the hive: the neighbours of every covered tile, without
            // duplicates and without the covered tiles themselves. Every ring tile tied at the
            // smallest distance to the attacker is returned.
            List<Position> around = Positions.SelectMany(position => position.NeighbouringPositions)
                .Distinct()
                .Except(Positions)
                .ToList();
            int nearest = around.Min(position => position.DistanceTo(attackerPosition));
            return around.Where(position => position.DistanceTo(attackerPosition) == nearest);
        }

        public void Damage(float amount)
        {
            if (_isDestroyed)
            {
                return;
            }

            _health.Value = Math.Max(0f, Health - amount);
            if (Health <= 0f)
            {
                Destroy(LocustHiveDestroyReason.PlayerAction);
            }
        }

        public IObservable<float> OnHealthChangedAsObservable()
        {
            return _health;
        }

        public IObservable<(ILocustHive Hive, LocustHiveDestroyReason Reason)> OnDestroyedAsObservable()
        {
            return _destroyed;
        }

        internal void Destroy(LocustHiveDestroyReason reason)
        {
            if (_isDestroyed)
            {
                return;
            }

            _isDestroyed = true;
            _destroyed.OnNext((this, reason));
            // Completing the subject means a subscriber arriving after destruction gets only
            // OnCompleted, never the event.
            _destroyed.OnCompleted();
        }
    }
}
