using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Monument.Districts.Constructs
{
    /// <summary>
    /// A piece of a district and the progress of the district at which it is raised.
    /// </summary>
    [Serializable]
    public class MonumentDistrictConstructDefinition
    {
        [SerializeField] private MonumentDistrictConstructShapeType shape;
        [SerializeField] private MonumentOffset offset = new();
        [SerializeField] private int baseHeight;
        [SerializeField] private bool flipped;
        [SerializeField] private float progress;

        /// <summary>
        /// The construct, placed relative to the district's centre.
        /// </summary>
        public MonumentDistrictConstruct ToConstruct(Position districtCenter)
        {
            return new MonumentDistrictConstruct(new MonumentDistrictConstructShape(shape),
                offset.From(districtCenter), baseHeight, flipped);
        }

        public float Progress => progress;
    }
}
