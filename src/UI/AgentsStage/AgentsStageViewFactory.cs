/*
 * Creates agent stage views per background. A background without stage support gets an
 * EmptyAgentsStageView. Any other background gets an instance of its prefab variant, whose
 * AgentsStageView is initialized and cached under the prefab. ReuseExistingView and
 * GetExistingView look up that cache and accept an entry only while its view is not destroyed, so
 * backgrounds mapping to the same prefab share one view.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Game.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.UI.AgentsStage
{
    public class AgentsStageViewFactory : IViewFactory<BackgroundId, AgentsStageViewModel, IRebindable<AgentsStageViewModel>>
    {
        private readonly DiContainer _container;
        private readonly AgentsStagePrefabVariants _prefabVariants;
        private readonly Transform _parent;
        private readonly IDictionary<GameObject, AgentsStageView> _views = new Dictionary<GameObject, AgentsStageView>();

        [Inject]
        public AgentsStageViewFactory(DiContainer container, AgentsStagePrefabVariants prefabVariants, Transform parent)
        {
            _container = container;
            _prefabVariants = prefabVariants;
            _parent = parent;
        }

        public IRebindable<AgentsStageViewModel> Create(BackgroundId backgroundId)
        {
            if (!backgroundId.SupportsAgentStage())
            {
                return new EmptyAgentsStageView();
            }
            var prefab = backgroundId.GetAgentsStagePrefab(_prefabVariants);
            var gameObject = _container.InstantiatePrefab(prefab, _parent);
            // Naming the instance after the prefab drops the "(Clone)" suffix Unity adds on
            // instantiation.
            gameObject.name = prefab.name;
            var view = gameObject.GetComponent<AgentsStageView>();
            // Slots are recorded before the view is returned, so a Bind by the caller finds them.
            view.Initialize();
            // A later Create for the same prefab overwrites this entry without destroying the
            // earlier view.
            _views[prefab] = view;
            return view;
        }

        public bool ReuseExistingView(BackgroundId key)
        {
            var prefab = key.GetAgentsStagePrefab(_prefabVariants);
            return _views.TryGetValue(prefab, out var view) && !view.IsDestroyed();
        }

        public IRebindable<AgentsStageViewModel> GetExistingView(BackgroundId backgroundId)
        {
            var prefab = backgroundId.GetAgentsStagePrefab(_prefabVariants);
            if (_views.TryGetValue(prefab, out var view) && !view.IsDestroyed())
            {
                return view;
            }
            // Reached when there is no cached view or it was destroyed, the same cases in which
            // ReuseExistingView returns false.
            throw new ArgumentException();
        }
    }
}
