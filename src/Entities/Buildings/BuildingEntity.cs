/*
 * Drives the visuals and audio of one building in the scene, with behaviour chosen by Mode. While
 * the building is being placed, it only hides configured objects and the placement effect. Once
 * constructed, it plays a squash-and-stretch scale animation and subscribes to the model's tag,
 * water-level, destruction, activity and activatable streams. Each subscription is disposed with
 * this component through AddTo, and every stream except the tag stream is passed through
 * SmartObserveOnMainThread first. Hover and selection share one highlight tween, which Animate
 * rebuilds from the _hovered and _selected flags. Emission sprites are initialised in Start,
 * flickered in Update and switched by activity and water level.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using NaughtyAttributes;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Locust;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using Unity.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.VFX;
using Zenject;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.Entities.Buildings
{
    public class BuildingEntity : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, ILocustTargetedEntity
    {
        /// <summary>
        /// Duration in seconds of the y-offset tween that MoveTransformsInWater starts whenever the
        /// water level changes.
        /// </summary>
        [SerializeField] private float waterLevelChangeTime = 0.5f;
        [Header("Water")]
        [SerializeField] private Transform[] transformsToMoveInWater;

        /// <summary>
        /// Holds one sprite per water level for a renderer. A null sprite for a level leaves the
        /// renderer's current sprite in place, so only the levels that need a different look have
        /// to be filled in.
        /// </summary>
        [Serializable]
        private struct WaterSpriteRenderer
        {
            public SpriteRenderer spriteRenderer;
            public Sprite noWaterSprite;
            public Sprite lowWaterSprite;
            public Sprite mediumWaterSprite;
            public Sprite highWaterSprite;
        }

        [SerializeField] private WaterSpriteRenderer[] waterSpriteRenderers;
        /// <summary>
        /// These objects stay active only while the water level is None. Any water at all hides
        /// them.
        /// </summary>
        [SerializeField] private GameObject[] disableInWater;
        
        /// <summary>
        /// Hidden in Start only in BeingPlaced mode. Nothing in this class enables them again.
        /// </summary>
        [SerializeField] private GameObject[] disableWhenBeingPlaced;
        [Header("Placement")]
        [SerializeField] private float placementAnimationDuration = 0.25f;
        /// <summary>
        /// Peak scale factors of the placement animation. With duration 0.25, X factor 1.05 and a
        /// local x scale of 2, x tweens to 2.1 over 0.125 s and back to 2 over 0.125 s, while y
        /// dips by the 0.95 factor on the same timing.
        /// </summary>
        [SerializeField] private float placementAnimationScaleX = 1.05f;
        [SerializeField] private float placementAnimationScaleY = 0.95f;
        
        [Header("Hover")]
        [SerializeField] private float hoverBrightness = 1.5f;
        [SerializeField] private float hoverInnerOutlineFade = 0.2f;
        
        [Header("Selected")]
        [SerializeField] private float selectedBrightness = 3f;
        [SerializeField] private float selectedInnerOutlineFade = 1f;
        /// <summary>
        /// Shared duration of both the outline tween and the brightness tween built in Animate.
        /// </summary>
        [SerializeField] private float hoverSelectedAnimationDuration = 0.25f;
        
        [Header("Emission settings")]
        [SerializeField] private EmissionSprite[] emissionSprites;

        [Header("Effects")]
        [SerializeField] private GameObject locustParticles;
        [SerializeField] private VisualEffect placementVisualEffect;

        [Inject] private IUIService _uiService;
        [Inject] private IBuildingToPlaceService _buildingToPlaceService;
        [Inject] private IWeatherService _weatherService;
        
        /// <summary>
        /// The one running highlight sequence. Animate kills it before building a new one, so a
        /// hover tween and a selection tween never run against each other.
        /// </summary>
        private Sequence _highlightSequence;

        /// <summary>
        /// Cache filled lazily by Sprites.
        /// </summary>
        private SpriteRenderer[] _sprites;

        private bool _selected;
        private bool _hovered;

        /// <summary>
        /// Settable from outside but readable only here and in subclasses. Start dereferences it in
        /// the constructed branch, so it must be assigned before Start runs.
        /// </summary>
        [ManualInjectIntoPrefab] public IBuilding Building { protected get; set; }
        [ManualInjectIntoPrefab] public BuildingEntityMode Mode { protected get; set; }

        private void Awake ()
        {
            this.PausedSelectionFix();
        }

        public virtual void Start ()
        {
            // Scaling happens in both modes, before any mode-specific setup.
            gameObject.ScaleSpritesAccordingToCameraAngle();
            gameObject.ScaleColliders2DAccordingToCameraAngle();
            
            // If is being placed
            if (Mode == BuildingEntityMode.BeingPlaced)
            {
                foreach (GameObject disable in disableWhenBeingPlaced)
                {
                    disable.SetActive(false);
                }

                // The placement effect is optional. In a preview it is hidden, so it only plays
                // through StartPlacementAnimation once the building is constructed.
                if (placementVisualEffect != null)
                {
                    placementVisualEffect.gameObject.SetActive(false);
                }
            }
            // Constructed building
            else if (Mode == BuildingEntityMode.Constructed)
            {
                StartPlacementAnimation();

                // Emissions
                emissionSprites.ForEach(e => e.Initialize());
                
                FabricEventManager.PostEvent(Building.Type.ToFabricAmbienceEventName(), gameObject);
                
                // When tags change
                Building.Tags.OnTagsChangedAObservable()
                    .Subscribe(TagsChanged)
                    .AddTo(this);
                
                // When water level changes
                Building.Water
                    .OnWaterLevelChangedAsObservable()
                    .SmartObserveOnMainThread()
                    .DistinctUntilChanged()
                    .Subscribe(OnWaterLevelChanged)
                    .AddTo(this);
                
                // When building is destroyed
                Building.OnDestroyedAsObservable()
                    .SmartObserveOnMainThread()
                    .Subscribe(_ =>
                    {
                        // Picks the destroy sound from the coal cost of placing this building
                        // type. A cost of 2 coal posts UI_BuildingDestroyMachine, and a cost of 0
                        // posts UI_BuildingDestroy.
                        FabricEventManager.PostEvent(_buildingToPlaceService.FindByType(Building.Type).Costs.Amount(ResourceType.Coal) > 0 
                            ? FabricEventName.UI_BuildingDestroyMachine 
                            : FabricEventName.UI_BuildingDestroy, gameObject);
                        FabricEventManager.SetSwitch(FabricSwitchName.Building_Active_State, "Inactive", gameObject);
                        // SetActive(false) hides the object at once, while actual destruction is
                        // deferred by 5 seconds.
                        Destroy(gameObject, 5f);
                        gameObject.SetActive(false);

                    })
                    .AddTo(this);
                
                // When active state has changed
                Building.IsActuallyActive.SmartObserveOnMainThread()
                    .Subscribe(active =>
                    {
                        FabricEventManager.SetSwitch(FabricSwitchName.Building_Active_State,
                            active ? "Active" : "Inactive", gameObject);
                    })
                    .AddTo(this);
                
                // When active state has changed (emission)
                Building.Activatable
                    .OnChangedAsObservable()
                    .SmartObserveOnMainThread()
                    .Subscribe(HandleEmission)
                    .AddTo(this);
                
                // Roll dice every seconds to check whether locusts should attack
                this.InitializeLocust(_weatherService).AddTo(this);
            }
        }

        private void Update()
        {
            // Emission sprites are initialised only in the constructed branch of Start, so preview
            // buildings skip flicker updates.
            if (Mode != BuildingEntityMode.Constructed)
            {
                return;
            }
            
            emissionSprites.ForEach(sprite => sprite.UpdateFlicker());
        }

        /// <summary>
        /// Includes inactive children (the true argument), so renderers currently hidden by water
        /// or placement still receive the highlight.
        /// </summary>
        private SpriteRenderer[] Sprites
        {
            get
            {
                if (_sprites == null)
                {
                    _sprites = GetComponentsInChildren<SpriteRenderer>(true);
                }

                return _sprites;
            }
        }
        
        /// <summary>
        /// Recomputes selection from the whole tag set on every emission. The select sound is
        /// therefore posted on any tag change while Selected is present, not only when selection
        /// first begins.
        /// </summary>
        private void TagsChanged(ISet<Tag> tags)
        {
            _selected = tags.Contains(Tag.Selected);

            if (_selected)
            {
                FabricEventManager.PostEvent(Building.Type.ToFabricSelectEventName(), gameObject);
            }
            
            Animate();
        }

        private void Hover(bool hovered)
        {
            _hovered = hovered;
            // The UI service is told about hover in both directions before the highlight is
            // re-animated.
            _uiService.MouseOverBuilding(hovered);
            Animate();
        }
        
        /// <summary>
        /// Only the new level is used and the previous one is discarded. The four steps below are
        /// independent of each other.
        /// </summary>
        private void OnWaterLevelChanged(Tuple<WaterLevel, WaterLevel> waterLevelChange)
        {
            (_, WaterLevel currentWaterLevel) = waterLevelChange;
            
            MoveTransformsInWater(currentWaterLevel);
            SetSpritesBasedOnWaterLevel(currentWaterLevel);
            SetActivityForWater(currentWaterLevel);
            ToggleEmissionsForWater(currentWaterLevel);
        }
        
        private void MoveTransformsInWater(WaterLevel currentWaterLevel)
        {
            // The level's height offset is negated to get the target y offset for the listed
            // transforms.
            float newYOffset = -currentWaterLevel.GetHeightOffset();
            
            transformsToMoveInWater.SmoothAdjustYOffsets(newYOffset, waterLevelChangeTime);
        }

        private void SetSpritesBasedOnWaterLevel(WaterLevel currentWaterLevel)
        {
            waterSpriteRenderers.ForEach(waterSpriteRenderer =>
            {
                // A value outside the four known levels throws.
                Sprite newSprite = currentWaterLevel switch
                {
                    WaterLevel.None => waterSpriteRenderer.noWaterSprite,
                    WaterLevel.Low => waterSpriteRenderer.lowWaterSprite,
                    WaterLevel.Medium => waterSpriteRenderer.mediumWaterSprite,
                    WaterLevel.High => waterSpriteRenderer.highWaterSprite,
                    _ => throw new ArgumentOutOfRangeException()
                };
                
                if (newSprite == null)
                {
                    return;
                }

                waterSpriteRenderer.spriteRenderer.sprite = newSprite;
            });
        }

        private void SetActivityForWater(WaterLevel currentWaterLevel)
        {
            disableInWater.ForEach(go => go.SetActive(currentWaterLevel == WaterLevel.None));
        }
        
        private void ToggleEmissionsForWater(WaterLevel currentWaterLevel)
        {
            if (emissionSprites.Length == 0)
            {
                return;
            }
            
            foreach (EmissionSprite emission in emissionSprites)
            {
                // SetEmission swaps each renderer's material, so a level that disables emissions
                // replaces the emissive material rather than just dimming it.
                emission.SetEmission(!currentWaterLevel.ShouldDisableEmissions());
            }
        }

        /// <summary>
        /// Selection only adds the tag to the model. The highlight and the select sound come back
        /// through the TagsChanged subscription.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            // Left mouse button
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Building.Tags.Add(Tag.Selected);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Hover(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Hover(false);
        }

        /// <summary>
        /// Selection wins over hover. Selected, whether hovered or not, gives outline fade 1 and
        /// brightness 3; hovered only gives 0.2 and 1.5; neither gives 0 and 1.
        /// </summary>
        private void Animate()
        {
            if (Mode == BuildingEntityMode.BeingPlaced)
            {
                return;
            }
            
            if (gameObject.IsDestroyed())
            {
                return;
            }

            _highlightSequence?.Kill();
            
            _highlightSequence = DOTween.Sequence();
            // SetUpdate(true) makes the tweens ignore Time.timeScale, so the highlight still
            // animates while the game is paused.
            _highlightSequence.SetUpdate(true);

            float innerOutlineFade = _selected
                ? selectedInnerOutlineFade
                : _hovered
                    ? hoverInnerOutlineFade
                    : 0;
            
            _highlightSequence.Append(Sprites.AnimateInnerOutlineFade(innerOutlineFade, hoverSelectedAnimationDuration).SetUpdate(true));

            float brightness = _selected
                ? selectedBrightness
                : _hovered
                    ? hoverBrightness
                    : 1;
            
            // Inserting at time 0 runs the brightness tween in parallel with the outline tween
            // that was appended first.
            _highlightSequence.Insert(0,Sprites.AnimateBrightness(brightness, hoverSelectedAnimationDuration).SetUpdate(true));

            _highlightSequence.Play();
        }
        
        private void HandleEmission(bool active)
        {
            if (emissionSprites.Length == 0)
            {
                return;
            }
            
            foreach (EmissionSprite emission in emissionSprites)
            {
                emission.SetActive(active);
            }
        }

        public GameObject LocustParticles => locustParticles;

        private void StartPlacementAnimation()
        {
            Sequence sequence = DOTween.Sequence();
            sequence.SetUpdate(true);
            
            // The current local scale is the base that both axes return to at the end.
            Vector3 currentScale = transform.localScale;

            float halfTime = placementAnimationDuration / 2;
            
            sequence.Insert(0, transform.DOScaleX(currentScale.x * placementAnimationScaleX, halfTime)).SetUpdate(true);
            sequence.Insert(halfTime, transform.DOScaleX(currentScale.x, halfTime)).SetUpdate(true);
            sequence.Insert(0, transform.DOScaleY(currentScale.y * placementAnimationScaleY, halfTime)).SetUpdate(true);
            sequence.Insert(halfTime, transform.DOScaleY(currentScale.y, halfTime)).SetUpdate(true);
            
            sequence.Play();
            
            if (placementVisualEffect != null)
            {
                placementVisualEffect.Play();
                // The effect object is destroyed 2 seconds after playing, so it plays only once
                // per entity.
                Destroy(placementVisualEffect.gameObject, 2);
            }
        }
    }
}
