/*
 * Component on each construct prefab that exposes the stacking data used during placement. It
 * lists the alignment points where constructs above will sit, each tagged with a grid offset from
 * this construct's cell, and a placement origin point. It can also move all active child sprites
 * to a given sorting layer.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Game.Unity;
using UnityEngine;

namespace RALVALOR.Game.Entities.Monument.Constructs {
    public class MonumentConstructEntity : MonoBehaviour {
        
        [Serializable]
        public struct StackingAlignmentPoint {
            [SerializeField] private Transform point;
            public Transform Point => point;
            [SerializeField] private Vector2Int gridOffset;
            public Vector2Int GridOffset => gridOffset;
        }
        
        [Header("Stacking")]
        [Tooltip("The points that constructs placed on this construct will align to.")]
        [SerializeField] private List<StackingAlignmentPoint> stackingAlignmentPoints;
        public List<StackingAlignmentPoint> StackingAlignmentPoints => stackingAlignmentPoints;
        
        [Tooltip("The point this construct will place on a stacking alignment point of the construct below it.")]
        [SerializeField] private Transform placementOriginPoint;
        /// <summary>
        /// World-space vector from the placement origin to the object's pivot. Adding it to a
        /// target point puts the pivot where the origin lands exactly on that target.
        /// </summary>
        public Vector3 OriginPointOffset => transform.position - placementOriginPoint.position;

        public void SetSortingLayer(SortingLayerId sortingLayer) {
            SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer spriteRenderer in spriteRenderers) {
                spriteRenderer.sortingLayerID = sortingLayer.ToId();
            }
        }
    }
}
