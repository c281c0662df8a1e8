/*
 * Serialisable events balancing holding the days between weighted events, default three, set in
 * Unity's inspector.
 */
using System;
using UnityEngine;

namespace RALVALOR.Core.Balancings.Messages.Events
{
    [Serializable]
    public class EventsBalancing : IEventsBalancing
    {
        [SerializeField] private int daysBetweenWeightedEvents = 3;

        public int DaysBetweenWeightedEvents => daysBetweenWeightedEvents;
    }
}
