/*
 * Serializable save shape for journeys and the systems saved with them: plain public fields and
 * nested record classes. Buildings are stored by centre coordinates q and r, and members by
 * integer id. Two helpers bridge live objects and these records: one resolves stored ids back to
 * present members, the other snapshots a resource storage as a Resources value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Factions.Philosophical;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// The saved state of the journeys, caravans, trade routes, perks, spiritual trees and philosophies. Buildings
    /// are found again by their centre, members by their id.
    /// </summary>
    [Serializable]
    public class JourneysData
    {
        /// <summary>
        /// Each list starts empty rather than null, so a fresh instance can be filled or written
        /// without null checks.
        /// </summary>
        public List<PerkData> perks = new();
        public List<SpiritualUpgradeTreeData> spiritualUpgradeTrees = new();
        public List<PhilosophyData> philosophies = new();
        public List<CaravanData> outpostCaravans = new();
        public List<TradeRouteData> tradeRoutes = new();
        public List<JourneyData> journeys = new();

        public static IEnumerable<Agent> FindAgents(IAgentService agentService, IEnumerable<int> ids)
        {
            // Ids with no present member are dropped, so the result can be shorter than the input;
            // e.g. ids 4 and 9, where 9 is absent, yield one member.
            return ids.Select(agentService.FindById).Where(agent => agent.IsPresent).Select(agent => agent.Value);
        }

        public static Resources ToResources(IResourceStorage storage)
        {
            // Only types with an amount above zero are folded in, one With call per type, starting
            // from an empty Resources.
            return Enums.GetValues<ResourceType>().Where(type => storage.Amount(type) > 0)
                .Aggregate(new Resources(), (resources, type) => resources.With(type, storage.Amount(type)));
        }

        [Serializable]
        public class PerkData
        {
            public PerkType type;
            /// <summary>
            /// The member is kept by id and found again through FindAgents-style lookup on load.
            /// </summary>
            public int agentId;
        }

        [Serializable]
        public class SpiritualUpgradeTreeData
        {
            public SpiritualUpgradeTreeType treeType;
            public float spiritualPoints;
            public List<SpiritualUpgradeType> chosenUpgrades = new();
        }

        [Serializable]
        public class PhilosophyData
        {
            public QuadrantId quadrantId;
            public PhilosophyType type;
            public int sentiment;
        }

        /// <summary>
        /// A caravan on its way: where it is, where it goes, what and whom it carries.
        /// </summary>
        [Serializable]
        public class CaravanData
        {
            public int q;
            public int r;
            public QuadrantId destination;
            public bool returning;
            /// <summary>
            /// The cargo is stored as a Resources snapshot, such as the one ToResources builds.
            /// </summary>
            public Resources cargo = new();
            public List<int> agentIds = new();
        }

        [Serializable]
        public class TradeRouteData
        {
            public int q;
            public int r;
            public TradeRouteStatus status;
            public QuadrantId destination;
            public Resources outbound = new();
            public Resources inbound = new();
            public List<int> passengerIds = new();
            public bool tripUnderway;
            public CaravanData trip = new();
        }

        [Serializable]
        public class JourneyData
        {
            /// <summary>
            /// The centre of the journey's building, which JourneyService compares against a
            /// building's centre to hand this entry to its journey.
            /// </summary>
            public int q;
            public int r;
            public int journeyNumber;
            public JourneyStatus status;
            public JourneyDestination destination;
            public int returnedAtStep;
            /// <summary>
            /// Explorers are kept by id and resolved again on restore, so members no longer present
            /// are left out.
            /// </summary>
            public List<int> explorerIds = new();
            public List<SlotData> inventory = new();
            public List<SlotData> rewards = new();
            public List<EventData> events = new();
        }

        [Serializable]
        public class SlotData
        {
            /// <summary>
            /// isItem tells whether the slot is read as a journey item or as a resource type.
            /// </summary>
            public bool isItem;
            public JourneyItem item;
            public ResourceType resourceType;
            public int amount;
        }

        [Serializable]
        public class EventData
        {
            public string id;
            public string chosenOption;
            public string outcome;
            public JourneyEventContinueOrReturnStatus continueOrReturn;
        }
    }
}
