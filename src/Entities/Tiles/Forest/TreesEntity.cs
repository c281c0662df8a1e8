/*
 * Drives the tree objects growing on forest tiles. It positions each tree, adds shadows, and
 * shakes a tree when something interacts with it. Each created tree object subscribes to tree-type
 * changes from the effective graphics profile. Changes either swap sprites at once or follow the
 * locust disaster: trees switch gradually while its first stage progresses, or immediately once a
 * later stage is active. Subscriptions are bound to the tree object with AddTo and filtered by
 * IsRemoved, so destroyed or removed trees stop reacting.
 */
using DG.Tweening;
using RALVALOR.Core;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Graphics;
using RALVALOR.Core.Models.Graphics.Profiles.Tiles;
using RALVALOR.Core.Models.Graphics.Profiles.Trees;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.GrowingResources.Forest;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Tiles.Forest
{
    public class TreesEntity : GrowingResourceEntity<Tree>
    {
        private static readonly RALVALOR.Core.Util.Logging.Logger Logger = LoggerFactory.GetLogger(typeof(TreesEntity));

        [Inject] private IGraphicsProfilesService _graphicsProfilesService;
        [Inject] private IDisasterService _disasterService;

        protected override MaterialId MaterialId => MaterialId.Vegetation;

        protected override IGrowingResources<Tree> GrowingResources => Tile.Resources.Trees;

        protected override GrowingResourceWaterBehaviourMode WaterBehaviourMode => GrowingResourceWaterBehaviourMode.Move;

        protected override bool ShouldMoveHarvester => true;

        protected override float HarvestingPositionOffsetMultiplier => 0.45f;

        protected override float FadeOutDuration => 0.5f;

        protected override float FadeOutDelay => 0.75f;

        public override void Interact(GameObject interactingGameObject, GameObject interactedGameObject)
        {
            if (interactedGameObject.IsDestroyed())
            {
                return;
            }

            // Mathf.Sign returns 1 or -1, and 1 when the positions are equal. For example, an
            // interacting object at x 5 and a tree at x 3 give +1, so the shake peaks at 3.5
            // degrees around z in the positive direction.
            var rotationDirection = Mathf.Sign(interactingGameObject.transform.position.x - interactedGameObject.transform.position.x);
            interactedGameObject.transform.DOShakeRotation(0.25f, new Vector3(0, 0, rotationDirection * 3.5f), vibrato: 30, randomness: 25, fadeOut: true);

            // The shake always runs; the extra visual effect depends on the current tree type in
            // the effective graphics profile.
            if (_graphicsProfilesService.EffectiveProfile.Trees.TreesGraphicsChange.TreeType.ShowInteractionVisualEffect())
            {
                ShowInteractionVisualEffect(interactedGameObject);
            }
        }

        /// <summary>
        /// Index 6 keeps the origin. Any other index picks a corner from
        /// PositionConstants.Corners.All and moves the tree away from it by two thirds of the
        /// corner-to-origin distance, so the tree sits on the opposite side. With the origin at
        /// (0,0,0) and a corner at (0.9,0,0), the result is (-0.6,0,0).
        /// </summary>
        protected override Vector3 GetPosition(IGrowingResource<Tree> growingResource)
        {
            var result = Position.Origin.ToVector3();

            if (growingResource.Index != 6)
            {
                result += (result - PositionConstants.Corners.All[growingResource.Index]) * 2 / 3;
            }

            return result;
        }

        /// <summary>
        /// The shadow is looked up by the unique id with index and parented to the tree. A missing
        /// shadow only logs a warning, and the tree stays without one.
        /// </summary>
        protected override void AddShadows(GameObject resourceGameObject)
        {
            var uniqueId = GetUniqueIdWithIndex(resourceGameObject);

            if (TileTypeGraphics.HasShadowObject(uniqueId))
            {
                Instantiate(TileTypeGraphics.GetShadowObject(uniqueId), resourceGameObject.transform);
            }
            else
            {
                Logger.LogWarning($"No shadow object found for {UniqueId}");
            }
        }

        protected override void OnResourceObjectCreated(GameObject resourceGameObject)
        {
            // DistinctUntilChanged drops repeated equal changes, so a sprite is not set again for
            // the same change. AddTo disposes the subscription when the tree object is destroyed.
            _graphicsProfilesService.EffectiveProfile.Trees.OnTreeTypeChangedAsObservable()
                .SmartObserveOnMainThread()
                .Where(_ => !IsRemoved(resourceGameObject))
                .DistinctUntilChanged()
                .Subscribe(treeType => { OnTreeGraphicsChanged(resourceGameObject, treeType); })
                .AddTo(resourceGameObject);
        }

        /// <summary>
        /// Any change mode other than Instant or Locust throws ArgumentOutOfRangeException inside
        /// the subscription.
        /// </summary>
        private void OnTreeGraphicsChanged(GameObject resourceGameObject, TreesGraphicsChange graphicsChange)
        {
            switch (graphicsChange.ChangeMode)
            {
                case GraphicsChangeMode.Instant:
                    HandleInstantChangeMode(resourceGameObject, graphicsChange.TreeType);
                    break;

                case GraphicsChangeMode.Locust:
                    HandleLocustChangeMode(resourceGameObject, graphicsChange.TreeType);
                    break;

                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        private void HandleInstantChangeMode(GameObject resourceGameObject, TreeType newType)
        {
            SetSprite(resourceGameObject, newType);
        }

        /// <summary>
        /// When a locust disaster is already past stage 1, the sprite is set at once and no stage
        /// subscription is made.
        /// </summary>
        private void HandleLocustChangeMode(GameObject resourceGameObject, TreeType newType)
        {
            var currentDisaster = _disasterService.CurrentDisaster;
            if (currentDisaster.IsPresent && currentDisaster.Value == DisasterType.Locusts)
            {
                if (_disasterService.CurrentStage.IsPresent && _disasterService.CurrentStage.Value.Definition.Stage > 1)
                {
                    SetSprite(resourceGameObject, newType);
                    return;
                }
            }

            // Switch listens only to the change stream of the most recent first-stage locust stage
            // and drops the older one.
            var stageChanges = _disasterService.OnDisasterStageChangedAsObservable(false)
                .Where(IsFirstLocustStage)
                .Select(stage => stage.OnChangedAsObservable())
                .Switch();

            // A first locust stage that is already running is replayed with StartWith, so trees
            // react to its current progress right away.
            var currentStage = _disasterService.CurrentStage;
            if (currentStage.IsPresent && IsFirstLocustStage(currentStage.Value))
            {
                stageChanges = stageChanges.StartWith(currentStage.Value);
            }

            stageChanges
                .SmartObserveOnMainThread()
                .TakeWhile(disasterStage => !IsRemoved(resourceGameObject))
                .Subscribe(stage =>
                {
                    var uniqueId = GetUniqueIdWithIndex(resourceGameObject);

                    // The higher the progress the higher the chance for all trees to be replaced
                    float progress = stage.Progress;
                    // Progress 0 gives 101, 0.5 gives 51 and 1 gives 1. Because every id is
                    // divisible by 1, all trees switch at full progress, while at progress 0 only
                    // ids that are multiples of 101 switch. A tree that has switched is never set
                    // back here.
                    var randomMax = (int)((1f - progress) * 100f + 1f);

                    if (uniqueId % randomMax == 0)
                    {
                        SetSprite(resourceGameObject, newType);
                    }
                })
                .AddTo(resourceGameObject);
        }

        /// <summary>
        /// True only for the locust disaster at stage number 1.
        /// </summary>
        private static bool IsFirstLocustStage(IDisasterStage stage)
        {
            return stage.Definition.Type == DisasterType.Locusts && stage.Definition.Stage == 1;
        }

        private void SetSprite(GameObject resourceGameObject, TreeType newType)
        {
            // Dead uses the dead-version sprite stored under this tree's unique id with index.
            // Every other tree type calls ResetSprite.
            if (newType == TreeType.Dead)
            {
                var sprite = TileTypeGraphics.GetDeadVersion(GetUniqueIdWithIndex(resourceGameObject));
                SetSprite(resourceGameObject, sprite);
            }
            else
            {
                ResetSprite(resourceGameObject);
            }
        }
    }
}
