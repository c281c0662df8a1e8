/*
 * Drives a Unity wind zone from the graphics profile's wind strength and passes a derived strength
 * and a fixed direction to the shared vegetation material. Initialize must run first: it resolves
 * the material, then subscribes to strength changes. Each change sets windMain and pushes the
 * clamped vegetation strength and the direction to the material. Initialize also publishes the
 * component through the static Instance. TreeInteractionWindStrength reads windMain live each time
 * it is called.
 */
using NaughtyAttributes;
using System.Diagnostics.CodeAnalysis;
using RALVALOR.Core.Models.Graphics;
using RALVALOR.Game.Unity;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Weather {
    public class WindEntity : MonoBehaviour, IInitializable {
        /// <summary>
        /// Null until Initialize runs; the most recently initialized component wins.
        /// </summary>
        public static WindEntity? Instance { get; private set; }

        private static readonly int FoliageWindDirectionProperty = Shader.PropertyToID("_Wind_Direction");
        private static readonly int FoliageWindStrengthProperty = Shader.PropertyToID("_Wind_Strength");

        [SerializeField]
        private WindZone windZone = null!;

        #region General

        [Header("General")]
        [SerializeField]
        private Vector3 windDirection = new(1f, 0f, 0f);

        #endregion

        #region Foliage

        [Header("Foliage (Tree and Decoration movement)")]

        [InfoBox("Adjust the movement of the trees and the decoration elements with these settings. They scale with the 'Main' value of the Wind", EInfoBoxType.Normal)]
        [SerializeField]
        private float foliageWindStrengthOffset;

        [SerializeField]
        private float foliageWindStrengthScaling = 1.5f;

        [SerializeField]
        private float foliageWindStrengthMax = 5f;

        #endregion

        #region Tree Interaction

        [Header("Tree Interaction (Falling Leafs)")]

        [InfoBox("Adjust how much falling leafs when trees are chopped down are effected by the wind. It scales with the 'Main' value of the Wind", EInfoBoxType.Normal)]
        [SerializeField]
        private float treeInteractionWindStrengthScaling = 0.3f;

        [SerializeField]
        private float treeInteractionWindStrengthOffset = -0.3f;

        [SerializeField]
        private float treeInteractionWindStrengthMax = 2f;

        /// <summary>
        /// With the defaults, windMain 2 gives 2 × 0.3 − 0.3 = 0.3, any windMain up to 1 clamps to
        /// 0, and the result never exceeds 2.
        /// </summary>
        public float TreeInteractionWindStrength => Mathf.Clamp((windZone.windMain * treeInteractionWindStrengthScaling) + treeInteractionWindStrengthOffset, 0, treeInteractionWindStrengthMax);

        #endregion

        /// <summary>
        /// With the defaults, windMain 2 gives 2 × 1.5 + 0 = 3, and anything above about 3.33
        /// clamps to the maximum of 5.
        /// </summary>
        private float VegetationWindStrength => Mathf.Clamp((windZone.windMain * foliageWindStrengthScaling) + foliageWindStrengthOffset, 0, foliageWindStrengthMax);

        public Vector3 WindDirection => windDirection;

        #region NON-SERIALIZED EXPOSED FIELDS

        [Inject]
        private IGraphicsProfilesService _graphicsProfilesService;

        private bool _initialized;

        private Material _vegetationMaterial;

        #endregion

        public void Initialize() {
            _vegetationMaterial = MaterialId.Vegetation.ToMaterial();

            // AddTo(this) disposes the subscription when this component's GameObject is destroyed.
            _graphicsProfilesService.EffectiveProfile.Wind.OnStrengthChangedAsObservable().Subscribe(strength => {
                windZone.windMain = strength;
                UpdateVegetationMaterial();
            }).AddTo(this);

            Instance = this;
            _initialized = true;
        }

        private void UpdateVegetationMaterial() {
            _vegetationMaterial.SetFloat(FoliageWindStrengthProperty, VegetationWindStrength);
            // Direction is sent on every strength change even though it comes from a serialized
            // field set in the inspector.
            _vegetationMaterial.SetVector(FoliageWindDirectionProperty, WindDirection);
        }
    }
}
