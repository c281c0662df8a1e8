using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Locust.Hives
{
    public interface ILocustHiveService
    {
        /// <summary>
        /// The hives there are, in the order they spawned.
        /// </summary>
        IReadOnlyList<ILocustHive> Hives { get; }

        int Count { get; }

        void SpawnHives(int count, QuadrantId quadrantId);

        void ClearAllHives();

        IObservable<ILocustHive> OnHiveSpawnedAsObservable();

        IObservable<(ILocustHive Hive, LocustHiveDestroyReason Reason)> OnAnyHiveDestroyedAsObservable();

        /// <summary>
        /// The number of hives now and after each change.
        /// </summary>
        IObservable<int> OnCountChangedAsObservable();
    }
}
