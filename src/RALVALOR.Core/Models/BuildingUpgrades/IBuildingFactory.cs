using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    /// <summary>
    /// Makes the buildings of each type with what their type needs; they still have to be placed.
    /// </summary>
    public interface IBuildingFactory
    {
        /// <summary>
        /// Makes a building of the class of the type of the same name.
        /// </summary>
        T Create<T>(Position centerPosition, QuadrantId quadrantId) where T : Building;

        Building Create(BuildingType type, Position centerPosition, QuadrantId quadrantId);
    }
}
