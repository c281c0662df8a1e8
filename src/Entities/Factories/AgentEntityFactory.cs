using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Factories
{
    /// <summary>
    /// This class is a factory for AgentEntity instances.
    /// </summary>
    public class AgentEntityFactory : IFactory<Agent, AgentEntityMode, AgentEntity>
    {
        private readonly DiContainer _container;
        private readonly GameObject _agentPrefab;
        private readonly Transform _agentHolder;
        private readonly IDictionary<int, AgentEntity> _instances = new Dictionary<int, AgentEntity>();

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="container">The Zenject <see cref="DiContainer"/> used for the instantiation.</param>
        /// <param name="agentPrefab">The prefab of type <see cref="GameObject"/> of the agent.</param>
        /// <param name="agentHolder">The parent transform of type <see cref="Transform"/> of the agent.</param>
        [Inject]
        public AgentEntityFactory(
            DiContainer container,
            GameObject agentPrefab,
            Transform agentHolder
        )
        {
            _container = container;
            _agentPrefab = agentPrefab;
            _agentHolder = agentHolder;
        }

        /// <summary>
        /// Creates an instance of <see cref="AgentEntity"/>.
        /// </summary>
        /// <param name="agent">The corresponding agent of type <see cref="Agent"/>.</param>
        /// <param name="mode">The corresponding agent entity mode of type <see cref="AgentEntityMode"/>.</param>
        /// <returns>Returns an instance of <see cref="AgentEntity"/>.</returns>
        public AgentEntity Create(Agent agent, AgentEntityMode mode)
        {
            var gameObject = _container.InstantiatePrefab(
                prefab: _agentPrefab,
                position: agent.CurrentPosition.ToVector3(),
                rotation: Quaternion.identity,
                parentTransform: _agentHolder
            );

            // The prefab must carry an AgentEntity on its root and an AgentVariationEntity
            // somewhere below it; otherwise the lookups below return null and the assignments
            // throw.
            var entity = gameObject.GetComponent<AgentEntity>();
            entity.transform.localScale = PositionConstants.PerspectiveEnlargement;
            entity.Agent = agent;
            // Entities look up other agents' entities through this factory's registry rather than
            // holding references to each other.
            entity.FindAgentEntityFunc = FindById;
            entity.Mode = mode;

            // Only the first live entity per agent id is registered. A second Create for an id
            // whose registered entity is not destroyed still returns a new entity, but FindById
            // keeps returning the earlier one.
            if (!_instances.ContainsKey(agent.Id) || _instances[agent.Id].IsDestroyed())
            {
                _instances[agent.Id] = entity;
            }

            gameObject.GetComponentInChildren<AgentVariationEntity>().Agent = agent;

            return entity;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id that was never registered. It may return an entity
        /// that has since been destroyed, so check ExistsAgentWithId first.
        /// </summary>
        public AgentEntity FindById(int id)
        {
            return _instances[id];
        }

        /// <summary>
        /// True only when an entity is registered for the id and it does not report IsDestroyed.
        /// </summary>
        public bool ExistsAgentWithId(int id)
        {
            return _instances.ContainsKey(id) && !_instances[id].IsDestroyed();
        }
    }
}
