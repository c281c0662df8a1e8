/*
 * Keeps the tribe's members in two collections: alive members, which include those sent away, and
 * active members, those in the world now. SpawnAgent only stages a new member; Commit adds the
 * staged ones to both collections and raises the spawn event, and SpawnStartingTribe does both. A
 * member that disappears for any reason but being sent away is dropped from both collections and
 * from everyone's opinions, while a sent-away member stays alive until Reappear returns it.
 * WriteTo and ReadFrom store and restore the alive members, their active flag and the next id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Agents;
using RALVALOR.Core.Models.Agents.Variations;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.Randomness.RandomNameGenerator;
using UniRx;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// Keeps the members of the tribe. A new member gets a name from the name list, a random look and traits, and
    /// the tribe's base fear; the members all show the augmentations and body replacements switched on.
    /// </summary>
    public class AgentService : IAgentService, IPersistentService
    {
        private readonly RandomNameGenerator _nameGenerator;
        private readonly BasicTraitsBalancing _traitsBalancing;
        private readonly TribeBalancing _balancing;
        private readonly AgentVariationModifiers _variationModifiers;
        private readonly ReactiveCollection<Agent> _activeAgents = new();
        private readonly ReactiveCollection<Agent> _aliveAgents = new();
        /// <summary>
        /// Members made by SpawnAgent that belong to no collection yet; Commit empties it.
        /// </summary>
        private readonly List<Agent> _toSpawn = new();
        private readonly Subject<Agent> _spawned = new();
        private readonly Subject<Agent> _focused = new();
        private readonly Subject<(Agent Agent, Position Position)> _reappeared = new();
        /// <summary>
        /// Each spawned member takes the current value and moves it on; it is saved and restored,
        /// so a loaded game continues the sequence.
        /// </summary>
        private int _nextId = 1;

        public AgentService(RandomNameGenerator nameGenerator, BasicTraitsBalancing traitsBalancing,
            TribeBalancing balancing, Modifiers modifiers)
        {
            _nameGenerator = nameGenerator;
            _traitsBalancing = traitsBalancing;
            _balancing = balancing;
            _variationModifiers = modifiers.Agent.Variation;
            // Skip(1) ignores the stream's first value, so only later changes rebuild looks; the
            // loop runs over a copy and covers sent-away members too, since they are alive.
            _variationModifiers.OnChangedAsObservable().Skip(1).Subscribe(_ =>
            {
                foreach (Agent agent in _aliveAgents.ToList())
                {
                    agent.ChangeSpriteLibrary(agent.Variation.ToSpriteLibraryChange(_variationModifiers));
                }
            });
        }

        public IReadOnlyReactiveCollection<Agent> ActiveAgents => _activeAgents;

        /// <summary>
        /// A copy, which later changes to the collection leave as it was.
        /// </summary>
        public IReadOnlyList<Agent> ActiveAgentsSnapshot => _activeAgents.ToList();

        public IReadOnlyReactiveCollection<Agent> AliveAgents => _aliveAgents;

        /// <summary>
        /// Only active members whose current behaviour can be interrupted, copied at the time of
        /// reading.
        /// </summary>
        public IEnumerable<Agent> SafeAgentsToDisappear =>
            _activeAgents.Where(agent => !agent.CurrentBehaviourCannotBeInterrupted).ToList();

        public bool Exists(int id)
        {
            return FindById(id).IsPresent;
        }

        /// <summary>
        /// Searches alive members, so a sent-away member is found, but one that died or left is
        /// not.
        /// </summary>
        public Optional<Agent> FindById(int id)
        {
            Agent agent = _aliveAgents.FirstOrDefault(alive => alive.Id == id);
            return agent == null ? Optional<Agent>.Empty : Optional.Of(agent);
        }

        public void SpawnAgent(Position position, QuadrantId quadrantId)
        {
            // The id is read before the increment: with the counter at 1 the member gets id 1 and
            // the counter becomes 2.
            Agent agent = Create(_nextId++, _nameGenerator.Generate(), AgentVariation.CreateRandom(), position,
                quadrantId, false);
            foreach (BasicTrait trait in agent.BasicTraits.All)
            {
                // Each trait gets its own draw from the balancing's starting bounds.
                trait.Set(Random.Range(_traitsBalancing.MinStartingValue, _traitsBalancing.MaxStartingValue + 1));
            }

            // Fear starts at the tribe's base fear, which is also its base value.
            agent.Fear.Initialize(_balancing.AgentBaseFear, _balancing.AgentBaseFear);
            // Staged only: no collection holds the member and no spawn event fires until Commit.
            _toSpawn.Add(agent);
        }

        public void SpawnStartingTribe(Position position, QuadrantId quadrantId)
        {
            for (int i = 0; i < _balancing.StartingAgentCount; i++)
            {
                SpawnAgent(position, quadrantId);
            }

            Commit();
        }

        public void Commit()
        {
            foreach (Agent agent in _toSpawn)
            {
                // Committed members are always active, so each raises the spawn event, in the
                // order they were spawned.
                Add(agent, true);
            }

            // Clearing after the loop keeps a later Commit from adding the same members again.
            _toSpawn.Clear();
        }

        public void LetRandomAgentDisappear(DisappearingReason reason)
        {
            // The member's disappearance then removes it through the subscription made in Add,
            // unless the reason given is SentAway.
            SafeAgentsToDisappear.TakeRandomOne().Disappear(reason);
        }

        /// <summary>
        /// A member leaves the world for a while (with a caravan), and its place of work; it stays part of the tribe.
        /// </summary>
        public void SendAway(Agent agent)
        {
            // Only active membership ends; the disappear subscription skips SentAway, so the
            // member stays alive, findable by id and saved.
            _activeAgents.Remove(agent);
            agent.Disappear(DisappearingReason.SentAway);
        }

        public void Reappear(Agent agent, Position position)
        {
            agent.Reappear(position);
            // A sent-away member is still alive and is not added to it a second time.
            if (!_aliveAgents.Contains(agent))
            {
                _aliveAgents.Add(agent);
            }

            _activeAgents.Add(agent);
            // Reappearing raises its own event with the position, not the spawn event.
            _reappeared.OnNext((agent, position));
        }

        public IObservable<int> OnAgentCountChangedAsObservable()
        {
            // Passing true makes the stream give the current count on subscription, then each new
            // count.
            return _activeAgents.ObserveCountChanged(true);
        }

        public IObservable<int> OnAgentCountChangedAsObservable(QuadrantId quadrantId)
        {
            // Each change of the total recounts this quadrant's members, and DistinctUntilChanged
            // drops results that stayed the same, such as a member leaving another quadrant; a
            // quadrant change that leaves the total as it is triggers no recount.
            return _activeAgents.ObserveCountChanged(true)
                .Select(_ => _activeAgents.Count(agent => agent.QuadrantId == quadrantId))
                .DistinctUntilChanged();
        }

        public IObservable<Agent> OnAgentFocusedAsObservable() => _focused;

        public IObservable<Agent> OnAgentSpawnedAsObservable() => _spawned;

        public IObservable<(Agent Agent, Position Position)> OnAgentReappearedAsObservable() => _reappeared;

        public void WriteTo(GameData gameData)
        {
            gameData.tribe.nextAgentId = _nextId;
            // Alive members are saved, sent-away ones included, and ToData has each of them
            // prepare for the save first.
            gameData.tribe.agents = _aliveAgents.Select(ToData).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            _nextId = gameData.tribe.nextAgentId;
            foreach (AgentData data in gameData.tribe.agents)
            {
                // Every loaded member gets its subscriptions again and is alive; only members
                // saved as active enter the world and raise the spawn event.
                Add(FromData(data), data.active);
            }
        }

        private Agent Create(int id, string name, AgentVariation variation, Position position, QuadrantId quadrantId,
            bool isLoadedFromSave)
        {
            var agent = new Agent(id, name, variation, position, quadrantId, VisibilityStatus.Visible, isLoadedFromSave);
            // Replaces the unmodified looks the Agent constructor sets with looks that take the
            // current variation modifiers into account.
            agent.ChangeSpriteLibrary(variation.ToSpriteLibraryChange(_variationModifiers));
            return agent;
        }

        private void Add(Agent agent, bool active)
        {
            agent.OnFocusedAsObservable().Subscribe(_focused.OnNext);
            // Dying leaves DisappearingReason null, so death removes the member as well; only
            // SentAway keeps it.
            agent.OnDisappearedAsObservable().Where(_ => agent.DisappearingReason != DisappearingReason.SentAway).Subscribe(_ => Remove(agent));
            _aliveAgents.Add(agent);
            if (active)
            {
                _activeAgents.Add(agent);
                _spawned.OnNext(agent);
            }
        }

        private void Remove(Agent agent)
        {
            _activeAgents.Remove(agent);
            _aliveAgents.Remove(agent);
            // Each remaining alive member drops its opinion keyed by the removed member's id.
            foreach (Agent other in _aliveAgents)
            {
                other.Opinions.Forget(agent.Id);
            }
        }

        private AgentData ToData(Agent agent)
        {
            // Those keeping the member's data, such as its entity data read below, get to write it
            // before it is copied.
            agent.PrepareSave();
            return new AgentData
            {
                id = agent.Id,
                name = agent.Name,
                gender = agent.Variation.Gender,
                body = agent.Variation.Body,
                hair = agent.Variation.Hair,
                clothing = agent.Variation.Clothing,
                q = agent.CurrentPosition.Q,
                r = agent.CurrentPosition.R,
                quadrantId = agent.QuadrantId,
                active = _activeAgents.Contains(agent),
                needs = agent.Needs.All.Select(need => need.Value).ToList(),
                fear = agent.Fear.Value,
                baseFear = agent.Fear.BaseValue,
                traits = agent.BasicTraits.All.Select(trait => trait.BaseValue).ToList(),
                factionOpinions = agent.Opinions.Factions
                    .Select(pair => new AgentData.Opinion { key = (int)pair.Key, value = pair.Value }).ToList(),
                agentOpinions = agent.Opinions.Agents
                    .Select(pair => new AgentData.Opinion { key = pair.Key, value = pair.Value }).ToList(),
                positionOffset = agent.EntityData.GridPositionOffset,
                facingDirection = agent.EntityData.FacingDirection,
                animationProgress = agent.EntityData.AnimationProgress,
                conditions = Enums.GetValues<AgentCondition>().Where(agent.HasCondition).ToList()
            };
        }

        private Agent FromData(AgentData data)
        {
            Agent agent = Create(data.id, data.name,
                new AgentVariation(data.gender, data.body, data.hair, data.clothing), new Position(data.q, data.r),
                data.quadrantId, true);
            // Zip pairs saved values with needs by position and stops at the shorter list, so a
            // save holding fewer values leaves the remaining needs at their defaults.
            foreach ((Need need, int value) in agent.Needs.All.Zip(data.needs))
            {
                need.Set(value);
            }

            foreach ((BasicTrait trait, int value) in agent.BasicTraits.All.Zip(data.traits))
            {
                trait.Set(value);
            }

            agent.Fear.Initialize(data.baseFear, data.fear);
            // Faction keys were saved as the enum's int value and are cast back to it.
            data.factionOpinions.ForEach(opinion => agent.Opinions.ChangeOpinion((FactionType)opinion.key, opinion.value));
            data.agentOpinions.ForEach(opinion => agent.Opinions.ChangeOpinion(opinion.key, opinion.value));
            agent.EntityData.GridPositionOffset = data.positionOffset;
            agent.EntityData.FacingDirection = data.facingDirection;
            agent.EntityData.AnimationProgress = data.animationProgress;
            // Only the conditions the member was in were saved, so each is switched on again.
            data.conditions.ForEach(condition => agent.SetCondition(condition, true));
            return agent;
        }
    }
}
