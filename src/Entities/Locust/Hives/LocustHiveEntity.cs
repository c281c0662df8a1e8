/*
 * Shows a locust hive on the map and handles its input and feedback. The factory must assign
 * CenterTile before Start runs, because Hive, the position and the exploration state are all read
 * through that tile. Start places the object and ties the sprite and particles to exploration. It
 * also subscribes to the hive's destruction and tag changes. Hover and Selected tags feed flags
 * that Animate combines into one brightness and colour tween. A left click selects the hive while
 * the tile still holds one.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Locust.Selection;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Visibility;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace RALVALOR.Game.Entities.Locust.Hives
{
    public class LocustHiveEntity : MonoBehaviour, IHasExplorableGameObjects, IPointerDownHandler,
        IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Must be set before Start. The factory sets it right after instantiation.
        /// </summary>
        public ITile CenterTile { get; set; }

        [Inject]
        private ISelectedLocustHiveService _selectedLocustHiveService;

        [Inject]
        private IUIService _uiService;

        [SerializeField]
        private GameObject locustParticles;

        [SerializeField]
        private SpriteRenderer spriteRenderer;

        public GameObject ParentGameObject => gameObject;
        /// <summary>
        /// Reads the hive stored on the centre tile each time it is accessed, so it reflects the
        /// tile's current value.
        /// </summary>
        public ILocustHive Hive => CenterTile.LocustHive.Value;
        private Sequence _highlightSequence;
        private SpriteRenderer[] _sprites;
        private bool _hovered;
        private bool _selected;
        private bool _marked;
        public IList<GameObject> ExplorableGameObjects { get; } = new List<GameObject>();

        private void Start()
        {
            var o = gameObject;
            // The hive sits at the centre tile's position, moved by the Up corner offset.
            o.transform.position = CenterTile.Position.ToVector3() + PositionConstants.Corners.Up;

            ExplorableGameObjects.Add(spriteRenderer.gameObject);
            ExplorableGameObjects.Add(locustParticles);

            this.InitializeExplorableObjects(CenterTile.Exploration);

            // Until the tile is explored, both visuals stay hidden.
            spriteRenderer.gameObject.SetActive(CenterTile.Exploration.Status != ExplorationStatus.Unexplored);
            locustParticles.SetActive(CenterTile.Exploration.Status != ExplorationStatus.Unexplored);

            // The second tuple element is the destruction reason. The subscription is bound to
            // this component's lifetime.
            Hive.OnDestroyedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(tuple => { HandleHiveDestruction(tuple.Item2); })
                .AddTo(this);

            Hive.Tags.OnTagsChangedAObservable()
                .Subscribe(TagsChanged)
                .AddTo(this);

            o.ScaleSpritesAccordingToCameraAngle();
            o.ScaleColliders2DAccordingToCameraAngle();

            // The locust weather start sound plays from this object as soon as the hive appears.
            FabricEventManager.PostEvent(FabricEventName.WEATHERLOCUSTSTART, EventAction.PlaySound, o);
        }

        private void HandleHiveDestruction(LocustHiveDestroyReason reason)
        {
            // The swarm-destroy sound plays only when the player destroyed the hive. In every case
            // the object fades out and is destroyed.
            if (reason == LocustHiveDestroyReason.PlayerAction)
            {
                FabricEventManager.PostEvent(FabricEventName.LOCUSTSWARMDESTROY, EventAction.PlaySound,
                    gameObject);
            }

            gameObject.FadeOutSpriteAndDestroy();
        }

        private void Animate()
        {
            // Kills the previous sequence so that two highlight tweens never fight over the same
            // sprites.
            _highlightSequence?.Kill();

            // Looked up once, including inactive children, and then cached.
            _sprites ??= GetComponentsInChildren<SpriteRenderer>(true);
            _highlightSequence = DOTween.Sequence();
            // SetUpdate(true) makes the tween ignore Unity's time scale, so highlights still
            // animate when time is slowed or paused.
            _highlightSequence.SetUpdate(true);

            // Selected or marked gives a brightness of 2. Hovered alone gives 1.5. Otherwise it is
            // 1, for example after the pointer leaves an unselected hive.
            var highlightIntensity = _selected || _marked ? 2f : _hovered ? 1.5f : 1f;
            // Marked takes priority for the added colour (1.5), then selected (1.0), then none
            // (0).
            var highlightColor = _marked ? 1.5f : _selected ? 1.0f : 0.0f;

            _highlightSequence.Append(_sprites.AnimateBrightness(highlightIntensity)
                .SetUpdate(true));
            // The colour tween is inserted at time 0 so that it runs together with the brightness
            // tween.
            _highlightSequence.Insert(0, _sprites.AnimateAddColorFade(highlightColor)
                .SetUpdate(true));

            _highlightSequence.Play();
        }

        private void TagsChanged(ISet<Tag> tags)
        {
            // Selection state comes only from the hive's tags. Clicking requests selection, and
            // the resulting tag change drives the sound and the highlight.
            _selected = tags.Contains(Tag.Selected);

            if (_selected)
            {
                FabricEventManager.PostEvent(FabricEventName.SELECTDEFAULT, EventAction.PlaySound, gameObject);
            }

            Animate();
        }

        private void Hover(bool hovered)
        {
            _hovered = hovered;
            // Tells the UI service about the hover before refreshing the highlight.
            _uiService.MouseOverLocustHive(hovered);
            Animate();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                // Clicks are ignored once the tile no longer holds a hive, for example while the
                // object is fading out after destruction.
                if (CenterTile.LocustHive.IsEmpty)
                {
                    return;
                }

                _selectedLocustHiveService.Select(Hive);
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
    }
}
