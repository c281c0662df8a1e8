/*
 * Builds the scene objects for the monument once the monument service reports it was created.
 * Initialize subscribes to that event on the main thread and, for each emission, reads the current
 * monument from the service and runs CreateEntities. That method creates one entity per district
 * type that has constructs, plus every existing pillar and scaffold, the altar and the cloud. It
 * also subscribes so that pillars and scaffolds added later get entities too. AddToScene ties the
 * subscriptions to the scene.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Monument.Altar;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Monument.Pillars;
using RALVALOR.Core.Models.Monument.Scaffolds;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Monument.Altar;
using RALVALOR.Game.Entities.Monument.Cloud;
using RALVALOR.Game.Entities.Monument.Districts;
using RALVALOR.Game.Entities.Monument.Pillars;
using RALVALOR.Game.Entities.Monument.Scaffolds;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities.Monument {
    public class MonumentEntitiesInitializer : IInitializable {
        private readonly IMonumentService _monumentService;
        private readonly MonumentDistrictEntityFactory _districtFactory;
        private readonly MonumentPillarEntityFactory _pillarFactory;
        private readonly MonumentAltarEntityFactory _altarFactory;
        private readonly MonumentScaffoldEntityFactory _scaffoldFactory;
        private readonly MonumentCloudEntityFactory _cloudFactory;

        [Inject]
        public MonumentEntitiesInitializer(IMonumentService monumentService, MonumentDistrictEntityFactory districtFactory,
            MonumentPillarEntityFactory pillarFactory, MonumentAltarEntityFactory altarFactory,
            MonumentScaffoldEntityFactory scaffoldFactory, MonumentCloudEntityFactory cloudFactory) {
            _monumentService = monumentService;
            _districtFactory = districtFactory;
            _pillarFactory = pillarFactory;
            _altarFactory = altarFactory;
            _scaffoldFactory = scaffoldFactory;
            _cloudFactory = cloudFactory;
        }

        /// <summary>
        /// Zenject calls this through IInitializable. Nothing is created until the created event
        /// fires, and each further emission builds another full set of entities.
        /// </summary>
        public void Initialize() {
            _monumentService.OnMonumentCreatedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => {
                    // The event payload is ignored, and the monument is taken from the service's
                    // current value instead.
                    IMonument monument = _monumentService.Monument.Value;
                    CreateEntities(monument);
                })
                .AddToScene();
        }

        private void CreateEntities(IMonument monument) {
            // Districts
            Enums.GetValues<MonumentDistrictType>()
                .Where(districtType => districtType.HasConstructs())
                .ForEach(districtType => {
                    IMonumentDistrict district = monument.Districts.Get(districtType);
                    _districtFactory.Create(district);
                });
            
            // Pillars
            monument.Pillars.All.ForEach(pillar => {
                _pillarFactory.Create(pillar);
            });
            monument.Pillars
                .OnPillarAddedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(pillar => {
                    _pillarFactory.Create(pillar);
                })
                .AddToScene();

            // Scaffolds
            monument.Scaffolds.All.ForEach(scaffold => {
                _scaffoldFactory.Create(scaffold);
            });
            monument.Scaffolds
                .OnScaffoldAddedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(scaffold => {
                    _scaffoldFactory.Create(scaffold);
                })
                .AddToScene();

            // Altar
            _altarFactory.Create(monument.Altar);
            
            // Cloud
            _cloudFactory.Create(monument);
        }
    }
}
