/*
 * Owns the one monument of the game: it creates it at a centre position on request or from a save,
 * forwards each game tick to it, and writes its state back into the save data. Both ways of
 * creating it publish the new monument through one subject. ReadFrom first replays the deliveries,
 * the altar, the active district and the led victim onto it, so subscribers see the restored
 * state. Before any monument exists, Monument is empty, ticks do nothing and WriteTo leaves the
 * save data as it was.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Monument
{
    public class MonumentService : IMonumentService, ITimeDependent, IPersistentService
    {
        private readonly MonumentDefinition _definition;
        private readonly IAgentService _agentService;
        private readonly Subject<IMonument> _created = new();
        private Monument _monument;

        public MonumentService(MonumentDefinition definition, IAgentService agentService)
        {
            _definition = definition;
            _agentService = agentService;
        }

        /// <summary>
        /// Empty until CreateMonument, or a ReadFrom whose data says created, has run. Subscribers
        /// who missed the creation event can read the monument here.
        /// </summary>
        public Optional<IMonument> Monument => _monument == null ? Optional.Empty<IMonument>() : Optional.Of<IMonument>(_monument);

        /// <summary>
        /// Replaces any monument already held without a check, then notifies subscribers with the
        /// new one.
        /// </summary>
        public void CreateMonument(Position center)
        {
            _monument = new Monument(_definition, center);
            _created.OnNext(_monument);
        }

        public void DoTick(Tick tick)
        {
            _monument?.Tick();
        }

        public IObservable<IMonument> OnMonumentCreatedAsObservable()
        {
            return _created;
        }

        public void WriteTo(GameData gameData)
        {
            // With no monument nothing is written, so gameData.buildings.monument keeps whatever
            // value it already had.
            if (_monument == null)
            {
                return;
            }

            // -1 means none for both activeDistrict and victim. A victim is stored only while
            // still being led, so one already sacrificed reloads with no victim. delivered follows
            // the order of Districts.All, and ReadFrom pairs the values back by that order.
            gameData.buildings.monument = new()
            {
                created = true,
                q = _monument.Positions.Center.Q,
                r = _monument.Positions.Center.R,
                delivered = _monument.Districts.All.Select(district => district.DeliveredResources).ToList(),
                altarBuilt = _monument.Altar.IsBuilt,
                activeDistrict = _monument.DistrictActivity.ActiveDistrict.IsPresent
                    ? (int)_monument.DistrictActivity.ActiveDistrict.Value
                    : -1,
                victim = _monument.Sacrifice.Victim is { } victim && _monument.Sacrifice.IsLeading(victim) ? victim.Id : -1
            };
        }

        /// <summary>
        /// Raises the monument as it was saved (the member led to the altar is led on), then tells it is there.
        /// </summary>
        public void ReadFrom(GameData gameData)
        {
            var data = gameData.buildings.monument;
            if (!data.created)
            {
                return;
            }

            _monument = new Monument(_definition, new Position(data.q, data.r));
            // Zip pairs the saved amounts with the districts by position and stops at the shorter
            // sequence, so surplus saved values or surplus districts are skipped.
            foreach ((IMonumentDistrict district, float delivered) in _monument.Districts.All.Zip(data.delivered))
            {
                district.DeliverResource(delivered);
            }

            if (data.altarBuilt)
            {
                _monument.Altar.Build();
            }

            if (data.activeDistrict >= 0)
            {
                _monument.DistrictActivity.SetActiveDistrict((MonumentDistrictType)data.activeDistrict, true);
            }

            // A saved victim id whose agent can no longer be found is dropped, and no one is led.
            if (data.victim >= 0 && _agentService.FindById(data.victim).IsPresent)
            {
                _monument.Sacrifice.Lead(_agentService.FindById(data.victim).Value);
            }

            // Raised only after every restoring step, so subscribers see the complete state.
            _created.OnNext(_monument);
        }
    }
}
