using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Locust.Hives
{
    /// <summary>
    /// A locust hive, which covers its center tile and the tiles around it.
    /// </summary>
    public interface ILocustHive
    {
        int Id { get; }

        Position Center { get; }

        IEnumerable<Position> Positions { get; }

        Tags Tags { get; }

        float Health { get; }

        float MaxHealth { get; }

        /// <summary>
        /// The positions next to the hive nearest to someone at the given position, from which they can attack it.
        /// </summary>
        IEnumerable<Position> GetNearbyPositionsForAttacking(Position attackerPosition);

        /// <summary>
        /// An attack of the tribe: the hive loses the health and is destroyed when it has none left.
        /// </summary>
        void Damage(float amount);

        /// <summary>
        /// The health now and after each change.
        /// </summary>
        IObservable<float> OnHealthChangedAsObservable();

        IObservable<(ILocustHive Hive, LocustHiveDestroyReason Reason)> OnDestroyedAsObservable();
    }
}
