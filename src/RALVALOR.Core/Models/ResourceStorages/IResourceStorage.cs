using System;

namespace RALVALOR.Core.Models.ResourceStorages
{
    public interface IResourceStorage : IHistoryResourceStorage
    {
        float Amount(ResourceType type);

        bool Has(ResourceType type, float amount);

        bool Has(Resources resources);

        void Add(ResourceType type, float amount);

        void Add(Resources resources);

        /// <summary>
        /// Adds what a building produced, which counts to the day's production (what is only added does not).
        /// </summary>
        void Produce(ResourceType type, float amount);

        /// <summary>
        /// Takes the amount; callers check with <see cref="Has(ResourceType, float)"/> first.
        /// </summary>
        void Remove(ResourceType type, float amount);

        void Remove(Resources resources);

        /// <summary>
        /// Takes as much of the amount as the store holds and returns what it took.
        /// </summary>
        float RemoveUpTo(ResourceType type, float amount);

        /// <summary>
        /// The amounts it holds, with their names.
        /// </summary>
        string Localize();

        /// <summary>
        /// The store now, then after each change of an amount.
        /// </summary>
        IObservable<IResourceStorage> OnChangedAsObservable();
    }
}
