/*
 * Creates one faction for each FactionType value at construction, and on every tick updates the
 * size and strength of every non-inactive faction from the alive agents' opinions. Statuses are
 * saved and loaded as a list in dictionary order. Setting a status away from Inactive, including
 * on load, makes every alive agent form an opinion. Newly spawned agents get opinions for every
 * non-inactive faction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Agents.Opinions;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Factions
{
    /// <summary>
    /// Keeps the factions: a member whose opinion of an active faction is devoted counts as its member; an active
    /// faction with members becomes visible. The members form an opinion (neutral) of a faction when it is activated
    /// and when they join the tribe.
    /// </summary>
    public class FactionService : IFactionService, ITimeDependent, IPersistentService
    {
        private readonly IAgentService _agentService;
        private readonly IReadOnlyDictionary<FactionType, Faction> _factions;

        public FactionService(IAgentService agentService)
        {
            _agentService = agentService;
            // Passing this lets each Faction call back into Activate when its status leaves
            // Inactive.
            _factions = Enums.GetValues<FactionType>().ToDictionary(type => type, type => new Faction(type, this));
            agentService.OnAgentSpawnedAsObservable().Subscribe(FormOpinions);
        }

        public IEnumerable<IFaction> Factions => _factions.Values;

        public IFaction GetFaction(FactionType type)
        {
            return _factions[type];
        }

        public void DoTick(Tick tick)
        {
            // The alive agents are copied once per tick, so every faction counts against the same
            // list.
            IReadOnlyList<Agent> agents = _agentService.AliveAgents.ToList();
            foreach (Faction faction in _factions.Values.Where(faction => faction.Status != FactionStatus.Inactive))
            {
                faction.Update(agents);
            }
        }

        public void WriteTo(GameData gameData)
        {
            // The list holds statuses only, which are matched back to factions by position.
            gameData.tribe.factions = _factions.Values.Select(faction => faction.Status).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            // Zip pairs the two by position and stops at the shorter sequence, so a saved list
            // shorter than the enum leaves the remaining factions unchanged and extra entries are
            // ignored.
            foreach ((Faction faction, FactionStatus status) in _factions.Values.Zip(gameData.tribe.factions))
            {
                faction.Status = status;
            }
        }

        private void FormOpinions(Agent agent)
        {
            foreach (Faction faction in _factions.Values.Where(faction => faction.Status != FactionStatus.Inactive))
            {
                FormOpinion(agent, faction.Type);
            }
        }

        private void Activate(FactionType type)
        {
            foreach (Agent agent in _agentService.AliveAgents)
            {
                FormOpinion(agent, type);
            }
        }

        private static void FormOpinion(Agent agent, FactionType type)
        {
            // Only agents without an opinion of the faction get one, so existing opinions are
            // never reset.
            if (!agent.Opinions.Exists(type))
            {
                agent.Opinions.ChangeOpinion(type, 0);
                agent.Opinions.OpinionsChanged();
            }
        }

        private class Faction : IFaction
        {
            private readonly FactionService _service;
            private readonly ReactiveProperty<FactionStatus> _status = new(FactionStatus.Inactive);
            private readonly ReactiveProperty<int> _size = new(0);
            private readonly ReactiveProperty<int> _strength = new(0);

            public Faction(FactionType type, FactionService service)
            {
                Type = type;
                _service = service;
            }

            public FactionType Type { get; }

            public FactionClusterType Cluster => Type.ToClusterType();

            public FactionStatus Status
            {
                get => _status.Value;
                set
                {
                    // Activation is detected before the value is written and fires only on a
                    // change from Inactive, for example Inactive to Active, not Active to Visible.
                    bool activated = _status.Value == FactionStatus.Inactive && value != FactionStatus.Inactive;
                    _status.Value = value;
                    if (activated)
                    {
                        _service.Activate(Type);
                    }
                }
            }

            public int Size => _size.Value;

            public void Update(IReadOnlyList<Agent> agents)
            {
                // Agents without an opinion of this faction add nothing to its size but still
                // count in the denominator of its strength.
                List<int> opinions = agents.Where(agent => agent.Opinions.Exists(Type))
                    .Select(agent => agent.Opinions.GetOpinion(Type)).ToList();
                _size.Value = opinions.Count(opinion => opinion.ToFactionOpinionCategory() == FactionOpinionCategory.Devoted);
                // Strength is the percentage of all alive agents who are devoted, using integer
                // division: 3 devoted of 8 agents gives 300 / 8 = 37.
                _strength.Value = agents.Count == 0 ? 0 : 100 * Size / agents.Count;
                // Only Active is promoted to Visible, and it stays Visible even if its size later
                // drops to zero.
                if (Status == FactionStatus.Active && Size > 0)
                {
                    Status = FactionStatus.Visible;
                }
            }

            /// <summary>
            /// ReactiveProperty replays its current value to new subscribers, so each subscriber
            /// first sees the present status, size or strength.
            /// </summary>
            public IObservable<FactionStatus> OnStatusChangedAsObservable() => _status;

            public IObservable<int> OnSizeChangedAsObservable() => _size;

            public IObservable<int> OnStrengthChangedAsObservable() => _strength;
        }
    }
}
