using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// A building where members sleep. Members take its beds by themselves (the behaviour tree); the player neither
    /// picks nor takes out sleepers, so its panel only lists them.
    /// </summary>
    public class BedsBuilding : Building, IBedsBuilding, IDestroyableBuilding, IHasDescriptionBuilding
    {
        public BedsBuilding(BuildingType type, Position center, QuadrantId quadrantId, ITileWater water, int beds)
            : base(type, center, quadrantId, water)
        {
            Beds = new Registration<Agent>(RegistrationType.Beds, beds, false, false);
        }

        public IRegistration<Agent> Beds { get; }
    }
}
