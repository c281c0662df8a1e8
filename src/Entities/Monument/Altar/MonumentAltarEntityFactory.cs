/*
 * Creates the single altar entity from its prefab through the Zenject container. It initializes
 * the entity with the current monument's sacrifice and the agent registration of its Relic
 * district.
 */
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Monument.Altar;
using RALVALOR.Core.Models.Monument.Districts;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Monument.Altar
{
    public class MonumentAltarEntityFactory : IFactory<IMonumentAltar, MonumentAltarEntity>
    {
        private readonly GameObject _prefab;
        private readonly DiContainer _container;
        private readonly Transform _parent;
        private readonly IMonumentService _monumentService;

        [Inject]
        public MonumentAltarEntityFactory(GameObject prefab, DiContainer container, Transform parent,
            IMonumentService monumentService)
        {
            _prefab = prefab;
            _container = container;
            _parent = parent;
            _monumentService = monumentService;
        }

        public MonumentAltarEntity Create(IMonumentAltar altar)
        {
            var go = _container.InstantiatePrefab(_prefab, _parent);
            // Every instance gets the same object name.
            go.name = "Altar";
            var entity = go.GetComponent<MonumentAltarEntity>();
            // Expects the monument service to hold a monument that has a Relic district.
            // Initialize runs right after instantiation, before the entity is returned.
            entity.Initialize(altar, _monumentService.Monument.Value.Sacrifice,
                _monumentService.Monument.Value.Districts.Get(MonumentDistrictType.Relic).AgentRegistration);
            return entity;
        }
    }
}
