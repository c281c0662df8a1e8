/*
 * Describes a perk by its type and by the building types whose work it changes. PerkDefinition
 * fills both from serialized fields.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Buildings;
using UnityEngine;

namespace RALVALOR.Core.Models.Perks.Definitions
{
    public interface IPerkDefinition
    {
        PerkType Type { get; }

        /// <summary>
        /// The buildings whose work the perk changes.
        /// </summary>
        IReadOnlyList<BuildingType> BuildingTypes { get; }
    }

    [Serializable]
    public class PerkDefinition : IPerkDefinition
    {
        [SerializeField] private PerkType type;
        /// <summary>
        /// Starts as an empty list, so a perk affecting no building gives an empty BuildingTypes.
        /// </summary>
        [SerializeField] private List<BuildingType> buildingTypes = new();

        public PerkType Type => type;

        public IReadOnlyList<BuildingType> BuildingTypes => buildingTypes;
    }
}
