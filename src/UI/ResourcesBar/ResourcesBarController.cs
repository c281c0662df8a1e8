/*
 * Creates the resources bar UI when the container initializes. Once the element exists, it binds
 * each resource slot, the influence tooltip, the tribe and quadrant population widgets, and the
 * quadrant name to their view models. Slots are found by name under the resources container. Every
 * binding is added to the UI document's game object, so each one ends with that object.
 */
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Quadrants.Focusing;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tribe.Growth;
using RALVALOR.Core.Models.Tribe.InfluenceGain;
using RALVALOR.Game.UI.MainUi.InfluenceGain;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public class ResourcesBarController : Controller, IInitializable
    {
        [Inject]
        private IResourceAccountService _resourceAccountService;
        [Inject]
        private ICurrentQuadrantService _currentQuadrantService;
        [Inject]
        private IQuadrantFocusService _quadrantFocusService;
        [Inject]
        private IInfluenceGainService _influenceGainService;
        [Inject]
        private ITribeGrowthService _tribeGrowthService;
        [Inject]
        private IAgentService _agentService;
        [Inject]
        private IAgentStatsService _agentStatsService;
        [Inject]
        private IResourceDeductionOverTimeService _resourceDeductionOverTimeService;

        /// <summary>
        /// The bindings are made in OnUiElementCreated, after the element exists, rather than here.
        /// </summary>
        public void Initialize()
        {
            CreateUiElementInstance();
        }

        protected override void OnUiElementCreated()
        {
            BindResources();

            BindQuadrantName();
        }

        private void BindResources()
        {
            VisualElement resourceList = Root.Q("resources");

            BindResource(ResourceType.Wood, resourceList.Q("wood"));
            BindResource(ResourceType.Food, resourceList.Q("food"));
            BindResource(ResourceType.Stone, resourceList.Q("stone"));
            // Influence is always read from the center quadrant and passes false for the
            // production-stats flag. Research points also use the center quadrant but keep the
            // default production stats.
            BindResource(ResourceType.Influence, resourceList.Q("influence"), true, false);
            BindResource(ResourceType.ResearchPoints, resourceList.Q("research-points"), true);

            BindResource(ResourceType.MedicineYellow, resourceList.Q("medicine-yellow"));
            BindResource(ResourceType.MedicineRed, resourceList.Q("medicine-red"));
            BindResource(ResourceType.MedicineGreen, resourceList.Q("medicine-green"));

            BindResource(ResourceType.Copper, resourceList.Q("copper"));
            BindResource(ResourceType.CopperOre, resourceList.Q("copper-ore"));
            BindResource(ResourceType.Relic, resourceList.Q("relic"));

            // Besides its resource binding, the influence slot gets a tooltip bound to the
            // influence-gain description, computed from the center account.
            resourceList.Q("influence").BindTooltip(new InfluenceGainViewModel(_influenceGainService.InfluenceGain, _resourceAccountService.Center).Description).AddTo(UIDocumentGameObject);

            resourceList.Q("tribe-population").As<TribePopulationView>().Bind(new TribePopulationViewModel(_tribeGrowthService.Growth, _agentStatsService)).AddTo(UIDocumentGameObject);
            resourceList.Q("quadrant-population").As<QuadrantPopulationView>().Bind(new QuadrantPopulationViewModel(_currentQuadrantService, _agentService, _agentStatsService)).AddTo(UIDocumentGameObject);
        }

        /// <summary>
        /// By default a slot shows the selected quadrant with production stats. Each call creates
        /// its own view model, so every slot subscribes to its own streams.
        /// </summary>
        private void BindResource(ResourceType type, VisualElement visualElement, bool showAlwaysCenterQuadrant = false, bool showProductionStats = true)
        {
            visualElement
                .As<ResourceView>()
                .Bind(new ResourceViewModel(type, _resourceAccountService, _currentQuadrantService, _resourceDeductionOverTimeService, showAlwaysCenterQuadrant, showProductionStats))
                .AddTo(UIDocumentGameObject);
        }

        private void BindQuadrantName()
        {
            // The quadrant name binds to the bar's root element itself, not to a child found by
            // name.
            Root
                .As<QuadrantNameView>()
                .Bind(new QuadrantNameViewModel(_currentQuadrantService, _quadrantFocusService))
                .AddTo(UIDocumentGameObject);
        }
    }
}
