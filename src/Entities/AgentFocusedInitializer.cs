/*
 * Moves the camera slowly onto an agent each time the agent service reports that agent as focused.
 */
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Camera;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class AgentFocusedInitializer : IInitializable
    {
        private readonly ICameraController _cameraController;
        private readonly IAgentService _agentService;

        [Inject]
        public AgentFocusedInitializer(IAgentService agentService, ICameraRepositionService cameraRepositionService, ICameraController cameraController)
        {
            _cameraController = cameraController;
            _agentService = agentService;
        }

        public void Initialize()
        {
            // The subscription is made once, at initialization, and is tied to the scene through
            // AddToScene rather than to an object, because this is a plain class and not a
            // component.
            _agentService.OnAgentFocusedAsObservable()
                .Subscribe(agent => { _cameraController.RepositionOnAgent(agent, CameraRepositionMode.Slow); })
                .AddToScene();
        }
    }
}
