using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Buildings.Registrations
{
    /// <summary>
    /// The members registered to a place (workers of a building, sleepers of beds, explorers of a journey), up to
    /// a capacity.
    /// </summary>
    public interface IRegistration<T>
    {
        RegistrationType Type { get; }

        int Capacity { get; }

        int Count { get; }

        int CapacityLeft { get; }

        IList<T> Registrants { get; }

        /// <summary>
        /// Whether the player picks the registrants: a click on a registrant or on a free place opens the selection.
        /// </summary>
        bool IsAutoRegister { get; }

        /// <summary>
        /// Whether the player may take members out at all.
        /// </summary>
        bool CanManuallyUnregister { get; }

        /// <summary>
        /// Whether the player may take members out now.
        /// </summary>
        bool UnregisterManuallyPossible { get; set; }

        bool IsRegistered(T registrant);

        /// <summary>
        /// Registers the member if there is room; returns whether it is registered.
        /// </summary>
        bool Register(T registrant);

        void Unregister(T registrant);

        /// <summary>
        /// This, now and after each change.
        /// </summary>
        IObservable<IRegistration<T>> OnChangedAsObservable();
    }
}
