using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Perks.Definitions;
using UnityEngine;

namespace RALVALOR.Core.Models.Acts
{
    /// <summary>
    /// An act of the run: from which day on it lasts, the perks it brings and the buildings it unlocks.
    /// </summary>
    [Serializable]
    public class ActDefinition
    {
        [SerializeField] private ActId id;
        [SerializeField] private int startDay = 1;
        [SerializeField] private List<PerkType> perks = new();
        [SerializeField] private List<BuildingType> unlockedBuildings = new();

        public ActId Id => id;

        public int StartDay => startDay;

        public IList<PerkType> Perks => perks;

        public IReadOnlyList<BuildingType> UnlockedBuildings => unlockedBuildings;
    }
}
