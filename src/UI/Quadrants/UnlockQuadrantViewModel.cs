/*
 * Supplies the state and actions for one quadrant's unlock panel. Most outputs are re-derived from
 * the quadrant's change stream, and the fade also combines the camera's strategy-view flag and the
 * current quadrant. Tooltip and confirmation texts are built from localized strings, exploration
 * rates and costs, with unmet parts marked by color. Unlocking goes through a confirmation dialog,
 * then pays the cost and runs the injected outpost-caravan action; sending an outpost runs the
 * same action directly.
 */
using System;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Camera;
using RALVALOR.Game.UI.Dialogs;
using ConfirmationDialog = RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
using RALVALOR.Game.UI.JourneyWindow.Headline;
using UniRx;
using UnityEngine;
using static RALVALOR.Core.Audio.Fabric.FabricEventManager;
using static RALVALOR.Core.Emoticon;
using static RALVALOR.Game.UI.SendOutpostCaravan.SendOutpostCaravanViewModel;
using Unit = UniRx.Unit;

namespace RALVALOR.Game.UI.Quadrants {
    public class UnlockQuadrantViewModel {
        private readonly IQuadrant _quadrant;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly CameraController _cameraController;
        private readonly System.Action _sendOutpostCaravanAction;
        private readonly ICurrentQuadrantService _currentQuadrantService;

        private static readonly LocaKey UnlockButtonTextLocaKey = new (TableReferenceId.View_Quadrant, "unlockButton.text");
        private static readonly LocaKey UnlockConfirmationLocaKey = new (TableReferenceId.View_Quadrant, "unlockConfirmation.text");
        private static readonly LocaKey SetupOutpostLocaKey = new (TableReferenceId.View_Quadrant, "setupOutpost.tooltip");

        public UnlockQuadrantViewModel(IQuadrant quadrant, IResourceAccountService resourceAccountService, CameraController cameraController, System.Action sendOutpostCaravanAction, ICurrentQuadrantService currentQuadrantService) {
            _quadrant = quadrant;
            _resourceAccountService = resourceAccountService;
            _cameraController = cameraController;
            _sendOutpostCaravanAction = sendOutpostCaravanAction;
            _currentQuadrantService = currentQuadrantService;
        }

        public IObservable<bool> Unavailable => _quadrant.OnChangedAsObservable().Select(q => q.Status.IsUnavailable());
        /// <summary>
        /// Unlock needs the quadrant Undiscovered and able to be set up; sending (next line) needs
        /// it Discovered and able to send a caravan.
        /// </summary>
        public IObservable<bool> UnlockButtonInteractable => _quadrant.OnChangedAsObservable().Select(q => q.CanSetupForOutpostCaravan && q.Status == QuadrantStatus.Undiscovered);
        public IObservable<bool> SetupButtonInteractable => _quadrant.OnChangedAsObservable().Select(q => q.CanSendOutpostCaravan && q.Status == QuadrantStatus.Discovered);
        public IObservable<bool> UnlockButtonEnabled => _quadrant.OnChangedAsObservable().Select(q => q.Status == QuadrantStatus.Undiscovered);
        public IObservable<bool> SetupOutpostButtonEnabled => _quadrant.OnChangedAsObservable().Select(q => q.Status == QuadrantStatus.Discovered);
        /// <summary>
        /// StartWith(false) gives the camera stream a first value, so output begins once the
        /// quadrant and current-quadrant streams have also emitted. Alpha is 1 when in strategy
        /// view and the quadrant can send a caravan; otherwise 1 only when in strategy view and
        /// this is the current quadrant, else 0. For example, outside strategy view it is always 0.
        /// CanSendOutpostCaravan is read live from _quadrant, not from the combined value.
        /// </summary>
        public IObservable<float> CanvasGroupAlpha => _cameraController.OnStrategyViewMidChangedAsObservable().StartWith(false)
            .CombineLatest(_quadrant.OnChangedAsObservable(), (zoomedOut, updatedQuadrant) => (zoomedOut, updatedQuadrant))
            .CombineLatest(_currentQuadrantService.OnCurrentQuadrantIdChangedAsObservable(), (previous, currentQuadrant) => (previous.zoomedOut, previous.updatedQuadrant, currentQuadrant))
            .Select(values => (!values.zoomedOut || !_quadrant.CanSendOutpostCaravan) ? ((values.zoomedOut && _quadrant.Id == values.currentQuadrant) ? 1f : 0f) : 1f);
        /// <summary>
        /// Passes the strategy-view flag through unchanged, starting false until the camera stream
        /// emits.
        /// </summary>
        public IObservable<bool> CanvasGroupEnabled => _cameraController.OnStrategyViewMidChangedAsObservable()
            .StartWith(false)
            .Select(isInStrategyView => isInStrategyView);
        public string QuadrantName => _quadrant.Id.ToNameLocaKey().Localize();
        public IObservable<string> DiscoverableResources => _quadrant
            .OnDiscoverableResourceChangedAsObservable()
            .Localize(_ => GetDiscoverableResources() ?? "");
        /// <summary>
        /// Undiscovered quadrants get the unlock tooltip with progress and costs; every other
        /// status gets the fixed setup-outpost text.
        /// </summary>
        public string TooltipText {
            get {
                if (_quadrant.Status == QuadrantStatus.Undiscovered) {
                    return CreateUnlockTooltip();
                }

                return CreateSendOutpostTooltip();
            }
        }
        public string UnlockButtonText => UnlockButtonTextLocaKey.Localize();
        public string SendOutpostCaravanText => SendOutpostCaravanLocaKey.Localize();

        /// <summary>
        /// Layout: white unlock text, blank line, sectors-uncovered label with current rate /
        /// required rate, blank line, then resource and influence costs.
        /// </summary>
        private string CreateUnlockTooltip() {
            return _quadrant.Id.ToUnlockLocaKey().Localize().ToWhite() + "\n\n"
                + JourneyHeadlineViewModel.SectorsUncoveredNameLocaKey.Localize().ToBaseDark() + "   " + ActualExplorationRate + " " + "/".ToBaseDark() + " " + RequiredExplorationRate.ToBaseDark()
                + "\n\n"
                + CreateResourceCostString();
        }

        /// <summary>
        /// Each resource cost is colored by whether the center resource account holds that amount;
        /// influence follows after a gap with its sprite and amount.
        /// </summary>
        private string CreateResourceCostString() =>
              _quadrant.ResourcesForOutpostCaravan.LocalizeColored((type, amount) => _resourceAccountService.Center.Has(type, amount))
                + "    " + Influence.ToSprite() + " "
                + InfluenceToSendOutpostCaravan;

        private static string CreateSendOutpostTooltip() {
            return SetupOutpostLocaKey.Localize();
        }

        public IObservable<Unit> OnUpdate => _quadrant
            .OnChangedAsObservable()
            .Select(_ => Unit.Default);

        /// <summary>
        /// The amount turns red when the center account lacks that much influence.
        /// </summary>
        private string InfluenceToSendOutpostCaravan {
            get {
                var influenceToSendOUtpostCaravan = _quadrant.InfluenceToSendOutpostCaravan.ToString();

                return _resourceAccountService.Center.Has(ResourceType.Influence, _quadrant.InfluenceToSendOutpostCaravan)
                    ? influenceToSendOUtpostCaravan
                    : influenceToSendOUtpostCaravan.ToRed();
            }
        }

        /// <summary>
        /// Discovered resources appear by localized name, each followed by a space, and each
        /// undiscovered one adds a Question emoticon sprite; two discovered and one undiscovered
        /// give "A B " plus one sprite.
        /// </summary>
        private string GetDiscoverableResources() {
            var resourceString = string.Empty;
            _quadrant.DiscoveredResources.ForEach(type => resourceString += type.Localize() + " ");
            _quadrant.UndiscoveredResources.ForEach(_ => resourceString += Question.ToSprite());

            return resourceString;
        }

        /// <summary>
        /// When setup is not allowed, returns Disposable.Empty without opening a dialog. Otherwise
        /// returns the dialog subscription, and only a Confirmed status pays and proceeds, so any
        /// other status changes nothing.
        /// </summary>
        public IDisposable SetupForOutpostCaravan() {
            if (!_quadrant.CanSetupForOutpostCaravan) {
                return Disposable.Empty;
            }

            return UIDialogs
                .OpenConfirmationDialog(UnlockConfirmationLocaKey.Localize().ToWhite() + ":" + "\n\n" + CreateResourceCostString() + "\n")
                .Subscribe(status => {
                    if (status == ConfirmationDialog.ConfirmationDialogStatus.Confirmed) {
                        SetupForOutpostCaravanInternal();
                    }
                })
                ;
        }

        /// <summary>
        /// Order: confirm sound, pay the cost and prepare the quadrant, then hand off to the
        /// outpost-caravan action.
        /// </summary>
        private void SetupForOutpostCaravanInternal() {
            PostEvent(FabricEventName.UI_Action_Confirm);
            _quadrant.PayCostAndPrepareToSetup();

            _sendOutpostCaravanAction.Invoke();
        }

        /// <summary>
        /// The 0% format multiplies by 100, so 0.25 shows as "25%"; the text stays red until the
        /// exploration requirement is fulfilled.
        /// </summary>
        private string ActualExplorationRate {
            get {
                var current = $"{_quadrant.ExplorationRate:0%}";

                return _quadrant.ExplorationRateFulfilled ? current : current.ToRed();
            }
        }

        private string RequiredExplorationRate => $"{_quadrant.ExplorationRateToSetupOutpost:0%}";

        /// <summary>
        /// Runs the action only when a caravan can be sent, with no confirmation or payment, unlike
        /// SetupForOutpostCaravan.
        /// </summary>
        public void SendOutpostCaravan() {
            if (_quadrant.CanSendOutpostCaravan) {
                _sendOutpostCaravanAction.Invoke();
            }
        }
    }
}
