/*
 * A ScriptableObject asset, creatable from the editor menu, that maps each WorldIconType to a
 * prefab assigned in the inspector. It implements the prefab-factory interface
 * WorldIconEntityFactory takes, and any unlisted type throws ArgumentOutOfRangeException.
 */
using System;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.ResourceClusters;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.WorldIcons
{
    [CreateAssetMenu(fileName = "WorldIconPrefabs", menuName = "RALVALOR/Graphics/WorldIconPrefabs")]
    public class WorldIconPrefabs : ScriptableObject, IFactory<WorldIconType, GameObject>
    {
        [SerializeField]
        private GameObject resourceCluster;

        [SerializeField]
        private GameObject locustHive;

        public GameObject Create(WorldIconType type)
        {
            return type switch
            {
                WorldIconType.ResourceCluster => resourceCluster,
                WorldIconType.LocustHive => locustHive,
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };
        }
    }
}
