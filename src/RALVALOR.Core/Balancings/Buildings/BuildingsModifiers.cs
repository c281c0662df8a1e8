using System;
using System.Collections.Generic;
using RALVALOR.Core.Balancings.Buildings.HuntersHall;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;

namespace RALVALOR.Core.Balancings.Buildings
{
    /// <summary>
    /// The modifiers of the buildings: those of all buildings, those of each building type's work and those that
    /// only some buildings have.
    /// </summary>
    [Serializable]
    public class BuildingsModifiers
    {
        private readonly Dictionary<BuildingType, BuildingTaskModifiers> _taskModifiers = new();

        public AllBuildingsModifiers AllBuildings { get; } = new();

        public SpiritLodgeModifiers SpiritLodge { get; } = new();

        public HuntersHallModifiers HuntersHall { get; } = new();

        public BuildingTaskModifiers GetTaskModifiers(BuildingType type)
        {
            lock (_taskModifiers)
            {
                if (!_taskModifiers.TryGetValue(type, out BuildingTaskModifiers modifiers))
                {
                    modifiers = new BuildingTaskModifiers();
                    _taskModifiers[type] = modifiers;
                }

                return modifiers;
            }
        }

        /// <summary>
        /// The modifiers only the building type has (its task modifiers when it has no others).
        /// </summary>
        public object GetModifiers(BuildingType type)
        {
            return type switch
            {
                BuildingType.HuntersHall => HuntersHall,
                BuildingType.SpiritLodge => SpiritLodge,
                _ => GetTaskModifiers(type)
            };
        }
    }
}
