/*
 * Builds a tentacle for a death type and an agent by picking the prefab, instantiating it through
 * the DI container under a fixed parent, and initializing it.
 */
namespace RALVALOR.Game.Entities.Death {
    using UnityEngine;
    using Zenject;
    using Core.Models.Death;

    public class DeathTentacleEntityFactory : IFactory<DeathType, AgentEntity, Vector3, DeathTentacleEntity> {
        private readonly DiContainer _container;
        private readonly Transform _parent;
        private readonly IFactory<DeathType, GameObject> _prefabFactory;

        [Inject]
        public DeathTentacleEntityFactory(
            DiContainer container,
            Transform parent,
            IFactory<DeathType, GameObject> prefabFactory) {
            _container = container;
            _parent = parent;
            _prefabFactory = prefabFactory;
        }

        public DeathTentacleEntity Create(DeathType deathType, AgentEntity agentEntity, Vector3 spawnPosition) {
            // The prefab comes from the injected per-type factory, and instantiating it through
            // the container lets it receive injections.
            GameObject gameObject = _container.InstantiatePrefab(_prefabFactory.Create(deathType), _parent);
            gameObject.name = $"{deathType} tentacle for {agentEntity.gameObject.name}";
            // The prefab must carry a DeathTentacleEntity subclass on its root.
            DeathTentacleEntity deathTentacleEntity = gameObject.GetComponent<DeathTentacleEntity>();
            // Called right after instantiation, so the tentacle has its agent and spawn point
            // before its Start runs.
            deathTentacleEntity.Initialize(agentEntity, spawnPosition);
            return deathTentacleEntity;
        }
    }
}
