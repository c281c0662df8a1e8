/*
 * Shows a world-space panel over one map quadrant that offers either to unlock it or to set up an
 * outpost there. The factory instantiates the prefab through the DI container at the quadrant's
 * center, and the caller then binds an UnlockQuadrantViewModel whose streams drive the fade, which
 * button shows, whether it is interactable, the labels and a tooltip. Pointer enter and exit on
 * the whole panel tell the UI service the mouse is over world UI, while separate button hover
 * handlers show and hide the tooltip.
 */
using System;
using TMPro;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.UI.Dialogs;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UGUI;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using static RALVALOR.Core.Audio.Fabric.FabricEventManager;

namespace RALVALOR.Game.UI.Quadrants {
    public class UnlockQuadrantView : MonoBehaviour, IBindable<UnlockQuadrantViewModel>, IPointerEnterHandler, IPointerExitHandler {
        [Inject]
        private IUIService _uiService;
        [Inject]
        private TooltipFactory _tooltipFactory;

        [SerializeField]
        private Canvas canvas;
        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private TMP_Text quadrantNameLabel;
        [SerializeField]
        private TMP_Text discoverableResourcesLabel;
        [SerializeField]
        private Image unavailableImage;

        [Header("Unlock button")]
        [SerializeField]
        private Button unlockButton;
        [SerializeField]
        private TMP_Text unlockButtonText;
        [SerializeField]
        private Sprite unlockButtonNotAvailableImage;
        [SerializeField]
        private Sprite unlockButtonAvailableImage;

        [Header("Setup outpost button")]
        [SerializeField]
        private Button setupOutpostButton;
        [SerializeField]
        private TMP_Text setupOutpostButtonText;

        private Tooltip _buttonTooltip;

        /// <summary>
        /// Only the canvas-group bindings and the unlock button's click and interactable bindings
        /// go into the returned disposable; the other bindings are tied to this component through
        /// AddTo(this).
        /// </summary>
        public IDisposable Bind(UnlockQuadrantViewModel viewModel) {
            var disposable = new CompositeDisposable();

            canvas.worldCamera = UnityEngine.Camera.main;

            canvasGroup
                .BindAlphaFade(viewModel.CanvasGroupAlpha)
                .AddTo(disposable);
            canvasGroup
                .BindEnabled(viewModel.CanvasGroupEnabled)
                .AddTo(disposable);
            // Clicking the unlock button runs SetupForOutpostCaravan, which asks for confirmation
            // before any cost is paid.
            unlockButton
                .Bind(viewModel.SetupForOutpostCaravan)
                .AddTo(disposable);
            unlockButton
                .BindInteractable(viewModel.UnlockButtonInteractable)
                .AddTo(disposable);
            // Swaps between the two sprites as UnlockButtonInteractable changes.
            unlockButton
                .BindEnabledDisabledImage(viewModel.UnlockButtonInteractable, unlockButtonNotAvailableImage, unlockButtonAvailableImage)
                .AddTo(this);
            // The unlock button follows the Undiscovered status and the setup button the
            // Discovered status, so for any one status the two are never shown together.
            unlockButton
                .BindActive(viewModel.UnlockButtonEnabled)
                .AddTo(this);
            // Button texts and the quadrant name are localized once here and do not follow later
            // changes, unlike the resources label below.
            unlockButtonText.text = viewModel.UnlockButtonText;
            setupOutpostButton
                .BindActive(viewModel.SetupOutpostButtonEnabled)
                .AddTo(this);
            setupOutpostButton
                .BindAction(viewModel.SendOutpostCaravan)
                .AddTo(this);
            setupOutpostButton
                .BindInteractable(viewModel.SetupButtonInteractable)
                .AddTo(this);
            setupOutpostButtonText.text = viewModel.SendOutpostCaravanText;
            quadrantNameLabel.text = viewModel.QuadrantName;
            discoverableResourcesLabel
                .BindText(viewModel.DiscoverableResources)
                .AddTo(this);
            // The resources label and the unavailable image both follow Unavailable, differing
            // only in the setFalse option.
            discoverableResourcesLabel
                .BindActive(viewModel.Unavailable, setFalse: true)
                .AddTo(this);
            // The text is passed as a getter, so it is rebuilt on each refresh; refreshes come
            // from every quadrant change, and the tooltip hides when the canvas game object is
            // disabled.
            _buttonTooltip = _tooltipFactory.Create(() => viewModel.TooltipText, TooltipType.InGame, "unlockQuadrant-tooltip");
            _buttonTooltip
                .BindRefresh(viewModel.OnUpdate)
                .AddTo(this);
            _buttonTooltip
                .BindHideToGameObjectDisable(canvas.gameObject)
                .AddTo(this);
            unavailableImage
                .BindActive(viewModel.Unavailable)
                .AddTo(this);

            return disposable;
        }

        /// <summary>
        /// Shows the tooltip on hover; the highlight sound plays only when at least one of the two
        /// buttons is interactable. _buttonTooltip is created in Bind, so Bind must run first.
        /// </summary>
        public void UnlockButton_OnPointerEnter() {
            _buttonTooltip.Show();

            if (unlockButton.interactable || setupOutpostButton.interactable) {
                PostEvent(FabricEventName.UI_HighlightButton_Selected);
            }
        }

        public void UnlockButton_OnPointerExit() {
            _buttonTooltip.Hide();
        }

        /// <summary>
        /// Reports to the UI service that the pointer is over this world-space panel; OnPointerExit
        /// reports false when it leaves.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData) {
            _uiService.MouseOverWorldUI(true);
        }

        public void OnPointerExit(PointerEventData eventData) {
            _uiService.MouseOverWorldUI(false);
        }
    }

    /// <summary>
    /// Instantiating through the DI container fills the view's [Inject] fields; Create returns an
    /// unbound view, so the caller must call Bind before the tooltip handlers are used.
    /// </summary>
    public class UnlockQuadrantViewFactory : IFactory<QuadrantId, IBindable<UnlockQuadrantViewModel>> {
        private readonly DiContainer _container;
        private readonly IMapShapeService _mapShapeService;
        private readonly GameObject _unlockQuadrantViewPrefab;
        private readonly Transform _parent;

        [Inject]
        public UnlockQuadrantViewFactory(DiContainer container, IMapShapeService mapShapeService, GameObject unlockQuadrantViewPrefab, Transform parent) {
            _container = container;
            _mapShapeService = mapShapeService;
            _unlockQuadrantViewPrefab = unlockQuadrantViewPrefab;
            _parent = parent;
        }

        public IBindable<UnlockQuadrantViewModel> Create(QuadrantId quadrantId) {
            // The quadrant's center on the map shape is the spawn position, placed with the fixed
            // PositionConstants.OrthogonalToCamera rotation under the given parent.
            var position = _mapShapeService.Shape.GetQuadrant(quadrantId).Center.ToVector3();
            var quadrant = _container.InstantiatePrefab(_unlockQuadrantViewPrefab, position, PositionConstants.OrthogonalToCamera, _parent).GetComponent<UnlockQuadrantView>();

            return quadrant;
        }
    }
}
