using System;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// Something that makes a resource when its progress is full.
    /// </summary>
    public interface IHasProgress
    {
        float Progress { get; }

        float MaxProgress { get; }

        ResourceType OutcomeResourceType { get; }

        /// <summary>
        /// This, now and after each change of the progress.
        /// </summary>
        IObservable<IHasProgress> OnProgressChangedAObservable();
    }
}
