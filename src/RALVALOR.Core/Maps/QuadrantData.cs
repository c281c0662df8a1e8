/*
 * Stores one quadrant's saved status and whether its outpost caravan was sent.
 */
using System;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Maps
{
    [Serializable]
    public class QuadrantData
    {
        public QuadrantId id;
        public QuadrantStatus status;
        public bool outpostCaravanSent;
    }
}
