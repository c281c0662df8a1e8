using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    /// <summary>
    /// How many of a growing resource a tile holds at most, and how many ticks one takes to grow back.
    /// </summary>
    [Serializable]
    public class GrowingResourceBalancing
    {
        [SerializeField] private int maximum;
        [SerializeField] private int ticksToGrow;

        public GrowingResourceBalancing(int maximum, int ticksToGrow)
        {
            this.maximum = maximum;
            this.ticksToGrow = ticksToGrow;
        }

        public int Maximum => maximum;

        public int TicksToGrow => ticksToGrow;
    }
}
