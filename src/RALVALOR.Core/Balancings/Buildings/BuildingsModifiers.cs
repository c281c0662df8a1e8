using System;
using RALVALOR.Core.Balancings.Buildings.HuntersHall;
using RALVALOR.Core.Balancings.Buildings.SpiritLodge;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using UnityEngine;

namespace RALVALOR.Core.Balancings.Buildings
{
    /// <summary>
    /// The modifiers of all buildings and of the buildings of a type.
    /// </summary>
    [Serializable]
    public class BuildingsModifiers
    {
        [SerializeField] private AllBuildingsModifiers allBuildings = new();
        [SerializeField] private SpiritLodgeModifiers spiritLodge = new();
        [SerializeField] private HuntersHallModifiers huntersHall = new();

        public AllBuildingsModifiers AllBuildings => allBuildings;

        public SpiritLodgeModifiers SpiritLodge => spiritLodge;

        public HuntersHallModifiers HuntersHall => huntersHall;
    }
}
