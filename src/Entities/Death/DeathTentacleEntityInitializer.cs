/*
 * When the game is initialized, subscribes to death events from the death service and creates a
 * tentacle for each one. Each event's agent is looked up among the existing agent entities by id.
 * The event's position becomes the tentacle's spawn point.
 */
namespace RALVALOR.Game.Entities.Death {
    using System;
    using Core.Models.Death;
    using Core.Util;
    using Core.Util.UniRx;
    using Game.Entities.Factories;
    using UniRx;
    using Zenject;
    using Position = Core.Position;

    public class DeathTentacleEntityInitializer : IInitializable {
        private readonly IDeathService _deathService;
        private readonly DeathTentacleEntityFactory _factory;
        private readonly AgentEntityFactory _agentEntityFactory;

        [Inject]
        public DeathTentacleEntityInitializer(
            IDeathService deathService,
            DeathTentacleEntityFactory factory,
            AgentEntityFactory agentEntityFactory) {
            _deathService = deathService;
            _factory = factory;
            _agentEntityFactory = agentEntityFactory;
        }

        public void Initialize() {
            // Events are moved to the main thread before handling, because creating GameObjects
            // must happen there; AddToScene ties the subscription's lifetime to the scene.
            _deathService.OnDeathAppearedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(tuple => {
                    (DeathType deathType, var agent, Position deathPosition) = tuple;
                    // Depends on an agent entity already existing for the event's agent id.
                    var agentEntity = _agentEntityFactory.FindById(agent.Id);
                    _factory.Create(deathType, agentEntity, deathPosition.ToVector3());
                })
                .AddToScene();
        }
    }
}
