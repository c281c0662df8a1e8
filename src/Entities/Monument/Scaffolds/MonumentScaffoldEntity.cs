/*
 * Visual for one scaffold. Initialize instantiates the prefab matching the scaffold's variation as
 * a child, scales it for the camera angle, then sets its X scale from the orientation. Start
 * shifts the object 0.01 along Z once the factory has placed it.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Monument.Scaffolds;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.Entities.Monument.Scaffolds {
    public class MonumentScaffoldEntity : MonoBehaviour {
        [Serializable]
        public struct ScaffoldPrefabEntry {
            public MonumentScaffoldVariation variation;
            public GameObject prefab;
        }
        [SerializeField] private List<ScaffoldPrefabEntry> prefabs;
        
        public void Initialize(MonumentScaffold scaffold) {
            GameObject prefab = Instantiate(GetPrefabForVariation(scaffold.Variation), transform);
            prefab.ScaleAccordingToCameraAngle();
            // The orientation's integer value replaces the X scale outright, discarding the X
            // produced by the camera-angle scaling.
            prefab.transform.localScale = prefab.transform.localScale.WithX((int)scaffold.Orientation);
        }

        private void Start() {
            transform.position += Vector3.forward * 0.01f;
        }

        private GameObject GetPrefabForVariation(MonumentScaffoldVariation variation) {
            return prefabs.Find(entry => entry.variation == variation).prefab;
        }
    }
}
