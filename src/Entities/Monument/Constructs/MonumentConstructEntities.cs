/*
 * Turns monument district constructs into placed GameObjects. MonumentConstructPrefabs maps a
 * district type and a shape type to a prefab from inspector-filled lists.
 * MonumentConstructEntities instantiates that prefab and places it either on its ground cell or on
 * a stacking alignment point recorded by an earlier construct. It then applies small Z offsets and
 * the flip, and records the new construct's own alignment points so later constructs can stack on
 * it. A construct placed before the one beneath it finds no point and falls back to its ground
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Monument.Districts.Constructs;
using RALVALOR.Core.Util;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.Entities.Monument.Constructs {
    
    [Serializable]
    public class MonumentConstructPrefabs {
        [Serializable]
        public struct ConstructPrefabCollectionEntry {
            [SerializeField] private MonumentDistrictConstructShapeType shapeType;
            public MonumentDistrictConstructShapeType ShapeType => shapeType;
            [SerializeField] private GameObject prefab;

            public GameObject Prefab => prefab;
        }

        [SerializeField] private List<ConstructPrefabCollectionEntry> woodConstructs;
        [SerializeField] private List<ConstructPrefabCollectionEntry> stoneConstructs;
        [SerializeField] private List<ConstructPrefabCollectionEntry> foodConstructs;
        [SerializeField] private List<ConstructPrefabCollectionEntry> copperConstructs;

        /// <summary>
        /// District types without their own list, including any not named here, use the stone
        /// prefabs.
        /// </summary>
        public GameObject GetPrefab(MonumentDistrictType districtType, MonumentDistrictConstructShapeType shapeType) {
            return districtType switch {
                MonumentDistrictType.Wood => FindForShape(woodConstructs, shapeType),
                MonumentDistrictType.Stone => FindForShape(stoneConstructs, shapeType),
                MonumentDistrictType.Food => FindForShape(foodConstructs, shapeType),
                MonumentDistrictType.Copper => FindForShape(copperConstructs, shapeType),
                _ => FindForShape(stoneConstructs, shapeType)
            };
        }
        
        private GameObject FindForShape(List<ConstructPrefabCollectionEntry> entries, MonumentDistrictConstructShapeType shapeType) {
            // When a shape is listed twice, the earlier entry wins.
            return entries.Find(entry => entry.ShapeType == shapeType).Prefab;
        }
    }
    
    [Serializable]
    public class MonumentConstructEntities {
        private readonly Transform _parent;
        private readonly IMonumentDistrict _district;
        private readonly MonumentConstructPrefabs _prefabs;

        /// <summary>
        /// Keys are grid cells (Q, height, R) and values are the world positions of the alignment
        /// points registered there. A cell holds one point, since Dictionary.Add throws on a
        /// repeated key.
        /// </summary>
        private readonly IDictionary<Vector3Int, Vector3> _stackingAlignmentPoints = new Dictionary<Vector3Int, Vector3>();

        /// <summary>
        /// Amounts subtracted from Z: the first per height level, the second per column away from
        /// the district center.
        /// </summary>
        private const float ZHeightOffsetIncrement = 0.001f;
        private const float ZxOffsetIncrement = 0.009f;
        
        public MonumentConstructEntities(Transform parent, IMonumentDistrict district, MonumentConstructPrefabs prefabs) {
            _parent = parent;
            _district = district;
            _prefabs = prefabs;
        }
        
        public GameObject PlaceConstruct(MonumentDistrictConstruct construct) {
            
            GameObject constructEntityGameObject = UnityEngine.Object.Instantiate(_prefabs.GetPrefab(_district.DistrictType, construct.Shape.Type), _parent);
            MonumentConstructEntity constructEntity = constructEntityGameObject.GetComponent<MonumentConstructEntity>();
            // Scaling runs before OriginPointOffset and the alignment point positions are read, so
            // both reflect the scaled transform.
            constructEntityGameObject.ScaleAccordingToCameraAngle();

            int basePositionX = construct.WorldPosition.Q;
            // Finds a point registered at this construct's column, base height and row, which is
            // exactly the dictionary key for that cell.
            List<Vector3> positionsAbove = _stackingAlignmentPoints
                .Where(entry => entry.Key.x == basePositionX &&
                                entry.Key.y == construct.BaseHeight &&
                                entry.Key.z == construct.WorldPosition.R)
                .Select(entry => entry.Value)
                .ToList();
            if (positionsAbove.Any()) {
                // Adding OriginPointOffset lands the prefab's placement origin on the alignment
                // point. Z is then replaced by the ground cell's Z minus 0.001 per level, so
                // BaseHeight 2 lowers it by 0.002.
                Vector3 position = positionsAbove.First() + constructEntity.OriginPointOffset;
                position.z = construct.WorldPosition.ToVector3().z + -ZHeightOffsetIncrement * construct.BaseHeight;
                constructEntityGameObject.transform.position = position;
            }
            else {
                Vector3 position = construct.WorldPosition.ToVector3();
                constructEntityGameObject.transform.position = position + constructEntity.OriginPointOffset;
            }

            int districtCenterX = _district.Center.Q;
            int relativeX = construct.WorldPosition.Q - districtCenterX;
            // Example: Q 5 in a district centered at Q 3 gives relativeX 2 and a Z change of
            // -0.018. Columns left of center get positive changes.
            constructEntityGameObject.transform.position += new Vector3(0, 0, relativeX * -ZxOffsetIncrement);

            // Mirroring happens after positioning but before the alignment points below are read,
            // so the recorded points come from the mirrored layout.
            if (construct.IsFlipped) {
                Vector3 localScale = constructEntityGameObject.transform.localScale;
                constructEntityGameObject.transform.localScale = localScale.WithX(localScale.x * -1);
            }

            int baseHeight = construct.BaseHeight;
            foreach (MonumentConstructEntity.StackingAlignmentPoint alignmentPoint in constructEntity.StackingAlignmentPoints) {
                // Example: a point with grid offset (1, 2) on a construct at Q 4, height 1, R 7 is
                // stored under key (5, 3, 7).
                int x = construct.WorldPosition.Q + alignmentPoint.GridOffset.x;
                int y = baseHeight + alignmentPoint.GridOffset.y;
                int z = construct.WorldPosition.R;
                
                Vector3Int key = new Vector3Int(x, y, z);
                Vector3 position = alignmentPoint.Point.position;
                _stackingAlignmentPoints.Add(key, position);
            }
            // Constructs whose base is at height 3 or more move their active child sprites onto
            // the TallStructure sorting layer.
            if (baseHeight >= 3) {
                constructEntity.SetSortingLayer(SortingLayerId.TallStructure);
            }
 
            constructEntityGameObject.name = $"{construct.Shape.Type} P:({construct.WorldPosition} H:{construct.BaseHeight})";

            return constructEntityGameObject;
        }
    }
}
