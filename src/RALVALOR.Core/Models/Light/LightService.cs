/*
 * Recomputes every tile's light on each tick and writes it into the tile's Lightable. The sun's
 * share is worked out once per pass. Each tile then adds its type's light modifications and the
 * results of the three Find methods, which also serve as public lookups of what lights a position
 * and weigh every source as 1. The sum is rounded and floored at 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Time;

namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// The light on each tile, summed up every tick: one from each burning fire that reaches it, one from each member
    /// and caravan on it carrying a torch, the sun's (with its modifications) while it shines, and the modifications
    /// of the tile's type.
    /// </summary>
    public class LightService : ILightService, ITimeDependent
    {
        private readonly ITileService _tileService;
        private readonly IBuildingService _buildingService;
        private readonly IAgentService _agentService;
        private readonly ICaravanService _caravanService;
        private readonly ISunlightService _sunlightService;
        private readonly Modifiers _modifiers;

        public LightService(ITileService tileService, IBuildingService buildingService, IAgentService agentService,
            ICaravanService caravanService, ISunlightService sunlightService, Modifiers modifiers)
        {
            _tileService = tileService;
            _buildingService = buildingService;
            _agentService = agentService;
            _caravanService = caravanService;
            _sunlightService = sunlightService;
            _modifiers = modifiers;
        }

        public IEnumerable<(IBuilding Building, int LightIntensity)> FindBuildingsLightEmittingOn(Position position)
        {
            // A building counts only if it implements IHasLightEmitting, its light is active, and
            // its center lies within the light's EffectiveRadius of the position, the edge
            // included.
            return _buildingService.Buildings
                .Where(building => building is IHasLightEmitting { Light: { Active: true } light } && position.DistanceTo(building.Center) <= light.EffectiveRadius)
                .Select(building => (building, 1));
        }

        public IEnumerable<(Agent Agent, int LightIntensity)> FindAgentsLightEmittingOn(Position position)
        {
            // Only agents from the active snapshot that stand exactly on the position count, each
            // as 1.
            return _agentService.ActiveAgentsSnapshot.Where(agent => agent.CurrentPosition == position).Select(agent => (agent, 1));
        }

        public IEnumerable<(ICaravan Caravan, int LightIntensity)> FindCaravansLightEmittingOn(Position position)
        {
            // A caravan counts only on the exact position it stands on, each as 1.
            return _caravanService.Caravans.Where(caravan => caravan.CurrentPosition == position).Select(caravan => (caravan, 1));
        }

        public void DoTick(Tick tick)
        {
            LightTiles();
        }

        /// <summary>
        /// Lights the tiles as they are now: each tick, and once at the run's start.
        /// </summary>
        public void LightTiles()
        {
            TimeOfDay timeOfDay = _sunlightService.TimeOfDay;
            // Night and eclipse give no sunlight, and the sun's modifications are then skipped
            // too, so they cannot light a tile in the dark. At noon with modifications summing to
            // 0.5, sunlight is 1 + 0.5 = 1.5.
            float sunlight = timeOfDay.HasLightIntensity() ? timeOfDay.ToLightIntensity() + _sunlightService.LightIntensityModifications.Sum() : 0f;
            // Every tile must be an AbstractTile for the cast. Each tile scans all buildings,
            // agents and caravans, so the cost grows with tiles times sources.
            foreach (AbstractTile tile in _tileService.Tiles.Cast<AbstractTile>())
            {
                float light = sunlight + (_modifiers.Tiles.GetLightModificationFor(tile.Type)?.Sum() ?? 0f) +
                              FindBuildingsLightEmittingOn(tile.Position).Sum(source => source.LightIntensity) +
                              FindAgentsLightEmittingOn(tile.Position).Sum(source => source.LightIntensity) +
                              FindCaravansLightEmittingOn(tile.Position).Sum(source => source.LightIntensity);
                // Math.Round rounds halves to even: sunlight 1.5 plus one agent gives 2.5, which
                // becomes 2. A negative sum from tile modifications becomes 0.
                tile.Lightable.LightIntensity = Math.Max(0, (int)Math.Round(light));
            }
        }
    }
}
