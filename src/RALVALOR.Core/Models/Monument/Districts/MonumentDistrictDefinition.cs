using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Monument.Districts.Constructs;
using UnityEngine;

namespace RALVALOR.Core.Models.Monument.Districts
{
    [Serializable]
    public class MonumentDistrictDefinition
    {
        [SerializeField] private MonumentDistrictType type;
        [SerializeField] private MonumentOffset offset = new();
        [SerializeField] private float requiredResources;
        [SerializeField] private float builderLoad;
        [SerializeField] private List<MonumentDistrictConstructDefinition> constructs = new();

        public MonumentDistrictType Type => type;

        /// <summary>
        /// Where the district's centre lies relative to the monument's.
        /// </summary>
        public MonumentOffset Offset => offset;

        /// <summary>
        /// The resources that complete the district.
        /// </summary>
        public float RequiredResources => requiredResources;

        /// <summary>
        /// What a builder brings the district on each walk.
        /// </summary>
        public float BuilderLoad => builderLoad;

        public IReadOnlyList<MonumentDistrictConstructDefinition> Constructs => constructs;
    }
}
