using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Monument.Pillars
{
    /// <summary>
    /// A pillar of the monument, placed relative to its centre.
    /// </summary>
    [Serializable]
    public class MonumentPillarDefinition
    {
        [SerializeField] private Vector2Int offset;
        [SerializeField] private MonumentPillarShape shape;
        [SerializeField] private int orientation;

        public MonumentPillar ToPillar(Position center)
        {
            return new MonumentPillar(new Position(center.Q + offset.x, center.R + offset.y), shape, orientation);
        }
    }
}
