using System;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// The amounts a trade carries, within what may be added or removed.
    /// </summary>
    public interface ITradeResources
    {
        int Amount(ResourceType resourceType);

        bool CanAdd(ResourceType resourceType, int amount);

        bool CanRemove(ResourceType resourceType, int amount);

        void AddUpTo(ResourceType resourceType, int amount);

        void RemoveUpTo(ResourceType resourceType, int amount);

        /// <summary>
        /// This, now and after each change.
        /// </summary>
        IObservable<ITradeResources> OnTradeResourcesChangedAsObservable();
    }
}
