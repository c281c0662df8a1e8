using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Monument.Pillars;
using RALVALOR.Core.Models.Monument.Scaffolds;
using RALVALOR.Core.Models.Quadrants;
using UnityEngine;

namespace RALVALOR.Core.Models.Monument
{
    /// <summary>
    /// Where the monument stands (the centre of its quadrant), its layout around that centre (districts, altar,
    /// pillars, scaffolds) and how long a change of the active district blocks the next.
    /// </summary>
    [Serializable]
    public class MonumentDefinition
    {
        [SerializeField] private QuadrantId quadrant;
        [SerializeField] private List<MonumentDistrictDefinition> districts = new();
        [SerializeField] private MonumentOffset altarOffset = new();
        [SerializeField] private MonumentOffset altarHoleOffset = new();
        [SerializeField] private float districtChangeCooldownInTicks;
        [SerializeField] private List<MonumentPillarDefinition> pillars = new();
        [SerializeField] private List<MonumentScaffoldDefinition> scaffolds = new();

        public QuadrantId Quadrant => quadrant;

        public IReadOnlyList<MonumentDistrictDefinition> Districts => districts;

        public MonumentOffset AltarOffset => altarOffset;

        public MonumentOffset AltarHoleOffset => altarHoleOffset;

        public float DistrictChangeCooldownInTicks => districtChangeCooldownInTicks;

        public IReadOnlyList<MonumentPillarDefinition> Pillars => pillars;

        public IReadOnlyList<MonumentScaffoldDefinition> Scaffolds => scaffolds;
    }
}
