/*
 * Keeps the perks of the tribe and its members in one list, made from the definitions the
 * constructor joins, and signals each add, removal or reload through one subject. Queries filter
 * that list and return new lists. Saving writes each perk's type and member, with 0 for a tribe
 * perk. Loading clears the list and then re-adds each saved perk, so listeners hear one change for
 * the clear and one per perk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Persistence;
using UniRx;

namespace RALVALOR.Core.Models.Perks.Services
{
    /// <summary>
    /// The perks of the tribe and of its members.
    /// </summary>
    public class PerkService : IPerkService, IPersistentService
    {
        private readonly IReadOnlyList<IPerkDefinition> _definitions;
        private readonly List<IPerk> _perks = new();
        private readonly Subject<Unit> _changes = new();

        /// <param name="itemDefinitions">The perks the journey items give.</param>
        public PerkService(PerkDefinitions definitions, IList<IJourneyItemPerkDefinition> itemDefinitions)
        {
            _definitions = definitions.All.Concat(itemDefinitions).ToList();
        }

        public void Add(PerkType type, int? agentId = null)
        {
            // First throws when no definition has the type. A second add of the same type for the
            // same holder makes a second perk, not an error.
            _perks.Add(new Perk(_definitions.First(definition => definition.Type == type), agentId));
            _changes.OnNext(Unit.Default);
        }

        public void WriteTo(GameData gameData)
        {
            // 0 marks a perk of the tribe; ReadFrom turns it back into null.
            gameData.journeys.perks = _perks
                .Select(perk => new JourneysData.PerkData { type = perk.Definition.Type, agentId = perk.AgentId ?? 0 })
                .ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            _perks.Clear();
            // Signals the cleared state even when the save holds no perks.
            _changes.OnNext(Unit.Default);
            foreach (var perk in gameData.journeys.perks)
            {
                Add(perk.type, perk.agentId == 0 ? null : perk.agentId);
            }
        }

        public void RemoveAll(PerkType type)
        {
            _perks.RemoveAll(perk => perk.Definition.Type == type);
            // Signals even when no perk of the type was there.
            _changes.OnNext(Unit.Default);
        }

        public bool IsActive(PerkType type)
        {
            return _perks.Any(perk => perk.Definition.Type == type);
        }

        public bool AgentHasPerk(int agentId, PerkType type)
        {
            return _perks.Any(perk => perk.AgentId == agentId && perk.Definition.Type == type);
        }

        public IReadOnlyList<IPerk> FindAllByAgentId(int agentId)
        {
            return _perks.Where(perk => perk.AgentId == agentId).ToList();
        }

        public IReadOnlyList<IPerk> FindAllForBuilding(BuildingType buildingType)
        {
            return _perks.Where(perk => perk.Definition.BuildingTypes.Contains(buildingType)).ToList();
        }

        public IReadOnlyList<IPerk> FindAllForTribe()
        {
            // Only tribe perks have a null member id, while FindAllByAgentId never matches them.
            return _perks.Where(perk => perk.AgentId == null).ToList();
        }

        public IReadOnlyList<IPerk> FindAllByType(PerkType type)
        {
            return _perks.Where(perk => perk.Definition.Type == type).ToList();
        }

        public IObservable<Unit> OnChangesAsObservable()
        {
            return _changes;
        }

        public IObservable<bool> OnStateChangedAsObservable(PerkType type)
        {
            // StartWith gives a value at subscription. DistinctUntilChanged drops repeats, so
            // adding a second perk of an active type emits nothing.
            return _changes.StartWith(Unit.Default).Select(_ => IsActive(type)).DistinctUntilChanged();
        }
    }
}
