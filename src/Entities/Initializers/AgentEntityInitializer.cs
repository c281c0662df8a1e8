/*
 * Turns agent spawn and reappearance events into entity creation. For each agent, the subscription
 * does not build the entity directly; it enqueues a factory call on the loading service, which
 * builds the entity in Default mode. Both streams end in the same creation call. Zenject calls
 * Initialize once as an IInitializable, and the subscriptions begin at that point.
 */
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Loading;
using UniRx;

namespace RALVALOR.Game.Entities.Initializers
{
    public class AgentEntityInitializer : Zenject.IInitializable
    {
        private readonly IAgentService _agentService;
        private readonly AgentEntityFactory _agentEntityFactory;
        private readonly IAsyncLoadingService _asyncLoadingService;

        [Zenject.Inject]
        public AgentEntityInitializer(IAgentService agentService, AgentEntityFactory agentEntityFactory,
            IAsyncLoadingService asyncLoadingService)
        {
            _agentService = agentService;
            _agentEntityFactory = agentEntityFactory;
            _asyncLoadingService = asyncLoadingService;
        }

        public void Initialize()
        {
            _agentService.OnAgentSpawnedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(agent =>
                {
                    // Only the lambda is queued here. The factory runs when the loading service
                    // processes its queue, using the agent captured now.
                    _asyncLoadingService.Enqueue(() => { _agentEntityFactory.Create(agent, AgentEntityMode.Default); });
                })
                .AddToScene();

            _agentService.OnAgentReappearedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(kvp =>
                {
                    // Only the agent is used; the second element of the pair is discarded. A
                    // reappearing agent therefore gets the same Default-mode entity as a fresh
                    // spawn.
                    var (agent, _) = kvp;
                    _asyncLoadingService.Enqueue(() => { _agentEntityFactory.Create(agent, AgentEntityMode.Default); });
                })
                .AddToScene();
        }
    }
}
