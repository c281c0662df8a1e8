/*
 * Visual for a single monument pillar. Initialize picks the prefab entry for the pillar's shape,
 * instantiates its left- or right-facing variant as a child and scales its sprites for the camera
 * angle. Start then shifts the object 0.01 along Z, after the factory has set its position.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Monument.Pillars;
using RALVALOR.Game.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Monument.Pillars {
    public class MonumentPillarEntity : MonoBehaviour {


        [Serializable]
        public struct PillarPrefabEntry {
            public MonumentPillarShape shape;
            public GameObject leftFacingPrefab;
            public GameObject rightFacingPrefab;
        }
        [SerializeField] private List<PillarPrefabEntry> prefabs;
        
        public void Initialize(MonumentPillar monumentPillar) {
            GameObject prefab = Instantiate(GetPrefabForPillar(monumentPillar), transform);
            prefab.ScaleSpritesAccordingToCameraAngle();
        }

        private void Start() {
            transform.position += Vector3.forward * 0.01f;
        }

        private GameObject GetPrefabForPillar(MonumentPillar pillar) {
            PillarPrefabEntry entry = prefabs.Find(entry => entry.shape == pillar.Shape);
            // An orientation of zero or more selects the left-facing prefab, and a negative one
            // selects the right-facing prefab.
            return pillar.Orientation >= 0
                ? entry.leftFacingPrefab
                : entry.rightFacingPrefab;
        }
    }
}
