/*
 * Asset that maps each death type to its tentacle prefab. Shadow and Water each have their own
 * prefab, and any other value throws ArgumentOutOfRangeException instead of returning null.
 */
namespace RALVALOR.Game.Entities.Death {
    using System;
    using Core.Models.Death;
    using UnityEngine;
    using Zenject;

    [CreateAssetMenu(menuName = "RALVALOR/Prefabs/Death Tentacles")]
    public class DeathTentaclePrefabs : ScriptableObject, IFactory<DeathType, GameObject> {
        [SerializeField] private GameObject waterTentaclePrefab;
        [SerializeField] private GameObject shadowTentaclePrefab;

        public GameObject Create(DeathType deathType) {
            return deathType switch {
                DeathType.Shadow => shadowTentaclePrefab,
                DeathType.Water => waterTentaclePrefab,
                _ => throw new ArgumentOutOfRangeException(nameof(deathType), deathType, null)
            };
        }
    }
}
