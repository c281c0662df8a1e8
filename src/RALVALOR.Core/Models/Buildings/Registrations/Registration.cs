/*
 * Keeps the registrants of one place in the order they came, up to Capacity, and publishes itself
 * after each change of membership and each setting of UnregisterManuallyPossible.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models.Buildings.Registrations
{
    public class Registration<T> : IRegistration<T>
    {
        private readonly List<T> _registrants = new();
        private readonly Subject<IRegistration<T>> _changed = new();
        /// <summary>
        /// Manual removal starts out allowed.
        /// </summary>
        private bool _unregisterManuallyPossible = true;

        public Registration(RegistrationType type, int capacity, bool isAutoRegister, bool canManuallyUnregister)
        {
            Type = type;
            Capacity = capacity;
            IsAutoRegister = isAutoRegister;
            CanManuallyUnregister = canManuallyUnregister;
        }

        public RegistrationType Type { get; }

        public int Capacity { get; }

        public int Count => _registrants.Count;

        public int CapacityLeft => Capacity - Count;

        /// <summary>
        /// A fixed-size copy, so changing it leaves the registration as it is.
        /// </summary>
        public IList<T> Registrants => _registrants.ToArray();

        public bool IsAutoRegister { get; }

        public bool CanManuallyUnregister { get; }

        public bool UnregisterManuallyPossible
        {
            get => _unregisterManuallyPossible;
            set
            {
                _unregisterManuallyPossible = value;
                // Publishes even when the value is unchanged.
                _changed.OnNext(this);
            }
        }

        public bool IsRegistered(T registrant)
        {
            return _registrants.Contains(registrant);
        }

        public bool Register(T registrant)
        {
            // Registering a member again counts as success, adds no duplicate and publishes
            // nothing.
            if (IsRegistered(registrant))
            {
                return true;
            }

            // A capacity of zero refuses every new member.
            if (CapacityLeft <= 0)
            {
                return false;
            }

            _registrants.Add(registrant);
            _changed.OnNext(this);
            return true;
        }

        public void Unregister(T registrant)
        {
            // Remove is false for a non-member, so nothing is published then.
            if (_registrants.Remove(registrant))
            {
                _changed.OnNext(this);
            }
        }

        public IObservable<IRegistration<T>> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }
    }
}
