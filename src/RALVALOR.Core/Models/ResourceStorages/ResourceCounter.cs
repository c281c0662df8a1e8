using System;
using UniRx;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// A stock that is used up: how much there was and how much is left.
    /// </summary>
    public class ResourceCounter
    {
        private readonly ReactiveProperty<int> _count;

        public ResourceCounter(int originalCount)
        {
            OriginalCount = originalCount;
            _count = new ReactiveProperty<int>(originalCount);
        }

        public int OriginalCount { get; }

        /// <summary>
        /// How much is left.
        /// </summary>
        public int Count
        {
            get => _count.Value;
            set => _count.Value = value;
        }

        /// <summary>
        /// The count now, then each new count.
        /// </summary>
        public IObservable<int> OnCountChangedAsObservable()
        {
            return _count;
        }
    }
}
