using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Locust.Hives
{
    /// <summary>
    /// Why a locust hive is gone.
    /// </summary>
    public enum LocustHiveDestroyReason
    {
        PlayerAction
    }

    /// <summary>
    /// A locust hive, which covers a few tiles around its center.
    /// </summary>
    public interface ILocustHive
    {
        int Id { get; }

        Position Center { get; }

        IEnumerable<Position> Positions { get; }

        Tags Tags { get; }

        /// <summary>
        /// The positions next to the hive from which someone at the given position can attack it.
        /// </summary>
        IEnumerable<Position> GetNearbyPositionsForAttacking(Position attackerPosition);

        IObservable<(ILocustHive Hive, LocustHiveDestroyReason Reason)> OnDestroyedAsObservable();
    }
}
