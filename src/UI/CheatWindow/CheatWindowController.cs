/*
 * Controls the cheat window. On initialization it registers show and hide handling only when the
 * cheat service reports cheats enabled. Once the UI element exists, it builds a view model from
 * the injected services, binds it to the root view and places the element behind the heads-up
 * display. Dependencies arrive by field injection and are read only in Initialize and in the
 * creation callback.
 */
using RALVALOR.Core.Achievements;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Cheats;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.CheatWindow
{
    public class CheatWindowController : UiElementController, IInitializable
    {
        [Inject]
        private IEventService _eventService;
        [Inject]
        private IUIElementService _uiElementService;
        [Inject]
        private ICurrentQuadrantService _currentQuadrantService;
        [Inject]
        private ICheatService _cheatService;
        [Inject]
        private IAgentService _agentService;
        /// <summary>
        /// Resolved lazily; its Value is read only inside OnUiElementCreated.
        /// </summary>
        [Inject]
        private ILazyInject<IUIZIndexController> _uiZIndexController;
        [Inject]
        private IFactionService _factionService;
        [Inject]
        private Modifiers _modifiers;
        [Inject]
        private IAchievementService _achievementService;
        [Inject]
        private ISpiritualUpgradesService _spiritualUpgradesService;

        public void Initialize()
        {
            // With cheats disabled the method returns before any show or hide events are set up.
            if (!_cheatService.Enabled)
            {
                return;
            }
            SetupWindowShowHideEvents(UIElementId.CheatWindow);
        }

        protected override void OnUiElementCreated()
        {
            // The binding is tied to the UI document's game object, so it is released together
            // with that object.
            Root
                .As<CheatWindowView>()
                .Bind(new CheatWindowViewModel(
                    _uiElementService,
                    _eventService,
                    _currentQuadrantService,
                    _agentService,
                    _factionService,
                    _modifiers,
                    _achievementService,
                    _spiritualUpgradesService))
                .AddTo(UIDocumentGameObject);

            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }

        /// <summary>
        /// Supplies the pause reason that the base class uses for this window.
        /// </summary>
        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.CheatWindowShown;
    }
}
