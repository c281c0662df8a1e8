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
        [SerializeField] private MonumentOffset offset = new();
        [SerializeField] private MonumentPillarShape shape;
        [SerializeField] private int orientation;

        public MonumentPillar ToPillar(Position center)
        {
            return new MonumentPillar(offset.From(center), shape, orientation);
        }
    }
}
