using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Caravan
{
    /// <summary>
    /// How many members a caravan takes and how fast it goes.
    /// </summary>
    [Serializable]
    public class CaravansBalancing
    {
        [SerializeField] private int outpostCaravanCapacity = 3;
        [SerializeField] private int tradePassengerSlots = 3;
        [SerializeField] private int ticksPerTile = 4;

        public int OutpostCaravanCapacity => outpostCaravanCapacity;

        public int TradePassengerSlots => tradePassengerSlots;

        public int TicksPerTile => ticksPerTile;
    }
}
