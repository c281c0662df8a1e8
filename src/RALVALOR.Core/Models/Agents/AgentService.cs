using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents.Variations;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.Randomness.RandomNameGenerator;
using UniRx;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core.Models.Agents
{
    public class AgentService : IAgentService
    {
        private readonly RandomNameGenerator _nameGenerator;
        private readonly AgentBehaviourTree _behaviourTree = new();
        private readonly ReactiveCollection<Agent> _activeAgents = new();
        private readonly ReactiveCollection<Agent> _aliveAgents = new();
        private readonly List<Agent> _toSpawn = new();
        private readonly Subject<Agent> _spawned = new();
        private readonly Subject<Agent> _focused = new();
        private readonly Subject<(Agent Agent, Position Position)> _reappeared = new();
        private int _nextId = 1;

        public AgentService(RandomNameGenerator nameGenerator)
        {
            _nameGenerator = nameGenerator;
        }

        public IReadOnlyReactiveCollection<Agent> ActiveAgents => _activeAgents;

        public IReadOnlyList<Agent> ActiveAgentsSnapshot => _activeAgents.ToList();

        public IReadOnlyReactiveCollection<Agent> AliveAgents => _aliveAgents;

        public IEnumerable<Agent> SafeAgentsToDisappear =>
            _activeAgents.Where(agent => !agent.CurrentBehaviourCannotBeInterrupted);

        public bool Exists(int id)
        {
            return _aliveAgents.Any(agent => agent.Id == id);
        }

        public Optional<Agent> FindById(int id)
        {
            Agent agent = _aliveAgents.FirstOrDefault(alive => alive.Id == id);
            return agent == null ? Optional<Agent>.Empty : Optional.Of(agent);
        }

        public void SpawnAgent(Position position, QuadrantId quadrantId)
        {
            var agent = new Agent(_nextId++, _nameGenerator.Generate(), AgentVariation.CreateRandom(), position,
                quadrantId, VisibilityStatus.Visible);
            foreach (BasicTrait trait in agent.BasicTraits.All)
            {
                trait.Set(Random.Range(BasicTrait.MinValue, BasicTrait.MaxValue + 1));
            }

            _toSpawn.Add(agent);
        }

        public void Commit()
        {
            foreach (Agent agent in _toSpawn)
            {
                agent.OnFocusedAsObservable().Subscribe(_focused.OnNext);
                agent.OnDisappearedAsObservable().Subscribe(_ => Remove(agent));
                _aliveAgents.Add(agent);
                _activeAgents.Add(agent);
                _spawned.OnNext(agent);
            }

            _toSpawn.Clear();
        }

        public void LetRandomAgentDisappear(DisappearingReason reason)
        {
            SafeAgentsToDisappear.TakeRandomOne().Disappear(reason);
        }

        /// <summary>
        /// A member leaves the world for a while (with a caravan); it stays part of the tribe.
        /// </summary>
        public void SendAway(Agent agent)
        {
            _activeAgents.Remove(agent);
        }

        public void Reappear(Agent agent, Position position)
        {
            agent.Reappear(position);
            if (!_aliveAgents.Contains(agent))
            {
                _aliveAgents.Add(agent);
            }

            _activeAgents.Add(agent);
            _reappeared.OnNext((agent, position));
        }

        /// <summary>
        /// A tick passes for every active member.
        /// </summary>
        public void DoTick()
        {
            _behaviourTree.DoTick(this);
        }

        public IObservable<int> OnAgentCountChangedAsObservable()
        {
            return _activeAgents.ObserveCountChanged(true);
        }

        public IObservable<int> OnAgentCountChangedAsObservable(QuadrantId quadrantId)
        {
            return _activeAgents.ObserveCountChanged(true)
                .Select(_ => _activeAgents.Count(agent => agent.QuadrantId == quadrantId))
                .DistinctUntilChanged();
        }

        public IObservable<Agent> OnAgentFocusedAsObservable() => _focused;

        public IObservable<Agent> OnAgentSpawnedAsObservable() => _spawned;

        public IObservable<(Agent Agent, Position Position)> OnAgentReappearedAsObservable() => _reappeared;

        private void Remove(Agent agent)
        {
            _activeAgents.Remove(agent);
            _aliveAgents.Remove(agent);
            foreach (Agent other in _aliveAgents)
            {
                other.Opinions.Forget(agent.Id);
            }
        }
    }
}
