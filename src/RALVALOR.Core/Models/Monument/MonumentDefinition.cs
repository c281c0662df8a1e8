using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Monument.Districts;
using UnityEngine;

namespace RALVALOR.Core.Models.Monument
{
    /// <summary>
    /// The layout of the monument around its centre and how long a change of the active district blocks the next.
    /// </summary>
    [Serializable]
    public class MonumentDefinition
    {
        [SerializeField] private List<MonumentDistrictDefinition> districts = new();
        [SerializeField] private Vector2Int altarOffset;
        [SerializeField] private Vector2Int altarHoleOffset;
        [SerializeField] private float districtChangeCooldownInTicks;

        public IReadOnlyList<MonumentDistrictDefinition> Districts => districts;

        public Vector2Int AltarOffset => altarOffset;

        public Vector2Int AltarHoleOffset => altarHoleOffset;

        public float DistrictChangeCooldownInTicks => districtChangeCooldownInTicks;
    }
}
