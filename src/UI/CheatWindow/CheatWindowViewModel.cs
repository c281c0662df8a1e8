/*
 * Backs the cheat window with lists of events, inactive factions, locked spiritual upgrades and
 * achievements. Each list is read in a fixed order, so a dropdown index maps back to the same
 * item. The event, faction and upgrade lists are captured once in the constructor. Achievement
 * choices and augmentation view models are rebuilt on every read. Each action first compares the
 * dropdown text with its placeholder and returns with no effect on a match. Otherwise it resolves
 * the item by index and calls the matching service. The event, faction and upgrade actions then
 * hide the cheat window; the achievement actions leave it open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NaughtyAttributes;
using RALVALOR.Core.Achievements;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Agents.Variations;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Game.UI.Dialogs;
using ConfirmationDialog = RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.CheatWindow
{
    public class CheatWindowViewModel
    {
        private readonly IUIElementService _uiElementService;
        private readonly IEventService _eventService;
        private readonly ICurrentQuadrantService _currentQuadrantService;
        private readonly IAgentService _agentService;
        private readonly IFactionService _factionService;
        private readonly Core.Balancings.Modifiers _modifiers;
        private readonly IAchievementService _achievementService;
        private readonly ISpiritualUpgradesService _spiritualUpgradesService;

        /// <summary>
        /// Sorted by chain id text, then by event id, so ShowEventChoices and ShowEvent index the
        /// same sequence.
        /// </summary>
        private readonly List<IEvent> _eventsToShow;
        /// <summary>
        /// Snapshot of the factions that were inactive at construction; it is not refreshed after a
        /// faction is activated.
        /// </summary>
        private readonly IList<FactionType> _factionsToActivate;
        /// <summary>
        /// Maps each locked upgrade to its tree, so UnlockUpgrade can find the tree again. Both the
        /// choices and the lookup enumerate this same dictionary, which is never changed after
        /// construction, so their orders agree.
        /// </summary>
        private readonly IDictionary<ISpiritualUpgrade, SpiritualUpgradeTreeType> _lockedSpiritualUpgrades;

        public CheatWindowViewModel(
            IUIElementService uiElementService,
            IEventService eventService,
            ICurrentQuadrantService currentQuadrantService,
            IAgentService agentService, 
            IFactionService factionService,
            Core.Balancings.Modifiers modifiers, 
            IAchievementService achievementService,
            ISpiritualUpgradesService spiritualUpgradesService)
        {
            _uiElementService = uiElementService;
            _eventService = eventService;
            _currentQuadrantService = currentQuadrantService;
            _agentService = agentService;
            _eventsToShow = eventService.Events
                .OrderBy(evt => evt.EventDefinition.EventChainId.ToString())
                .ThenBy(evt => evt.EventDefinition.Id)
                .ToList();
            _factionService = factionService;
            _modifiers = modifiers;
            _achievementService = achievementService;
            _factionsToActivate = _factionService.Factions
                .Where(faction => faction.Status == FactionStatus.Inactive)
                .Select(faction => faction.Type)
                .ToList();
            _spiritualUpgradesService = spiritualUpgradesService;
            _lockedSpiritualUpgrades = new Dictionary<ISpiritualUpgrade, SpiritualUpgradeTreeType>();
            // Dictionary.Add throws on a duplicate key, so the same upgrade instance listed under
            // two trees would make construction fail.
            foreach (var (treeType, upgrades) in GetAllLockedUpgrades())
            {
                foreach (var upgrade in upgrades)
                {
                    _lockedSpiritualUpgrades.Add(upgrade, treeType);
                }
            }
        }

        public string ShowEventValue => " - No Event selected -";

        public List<string> ShowEventChoices => _eventsToShow
            .Select(evt =>
            {
                var eventChainId = evt.EventDefinition.EventChainId.ToString();
                var eventId = evt.EventDefinition.Id.ToString();

                // Collapses the label when chain and event share an id. For example, chain "A"
                // with event "B" gives "A: B", while chain "X" with event "X" gives just "X".
                return eventChainId.Equals(eventId) ? eventId : $"{eventChainId}: {eventId}";
            })
            .ToList();

        public string ShowEventButtonLabel => "Show Event";

        /// <summary>
        /// Returns a disposable so the view can end a pending confirmation subscription. When
        /// nothing is left to wait for, it returns Disposable.Empty.
        /// </summary>
        public IDisposable ShowEvent(string value, int index)
        {
            if (value.Equals(ShowEventValue))
            {
                return Disposable.Empty;
            }

            // The index refers to ShowEventChoices, which is built from _eventsToShow in the same
            // order.
            var eventToShow = _eventsToShow.Skip(index).First();

            var randomAgent = _agentService.ActiveAgents.TakeRandomOne();
            var randomAgents = _agentService.ActiveAgents.TakeRandom(3);

            // The chain context always gets the current quadrant and random agents, whether or not
            // conditions hold.
            eventToShow.EventChainContext.Quadrant = _currentQuadrantService.CurrentQuadrantId;
            eventToShow.EventChainContext.Agent = randomAgent;
            eventToShow.EventChainContext.Agents = randomAgents;

            // The event's own Context is overwritten only when its conditions fail. The event is
            // then shown only if the user confirms the dialog.
            if (!eventToShow.ConditionsFulfilled)
            {
                eventToShow.Context.QuadrantId = _currentQuadrantService.CurrentQuadrantId;
                eventToShow.Context.Agent = randomAgent;
                eventToShow.Context.Agents = randomAgents;
                eventToShow.Context.Count = 17;
            }
            else
            {
                ShowEventAndHideCheatWindow(eventToShow);  
                return Disposable.Empty;
            }

            // The dialog text quotes the dropdown label. The event is shown only on Confirmed; any
            // other status leaves it unshown.
            return UIDialogs.OpenConfirmationDialog($"Event Conditions for '{value}' are not fulfilled.\nDo you still want to show it?", "Yes", "No")
                .Subscribe(status =>
                {
                    if (status == ConfirmationDialog.ConfirmationDialogStatus.Confirmed)
                    {
                        ShowEventAndHideCheatWindow(eventToShow);    
                    }
                });
        }

        public string ActivateFactionValue => " - No Faction selected -";

        public string ActivateFactionButtonLabel => "Activate Faction";

        public List<string> ActivateFactionChoices => _factionsToActivate.Select(factionType => $"{factionType}").ToList();

        public void ActivateFaction(string value, int index)
        {
            if (value.Equals(ActivateFactionValue))
            {
                return;
            }

            // Indexes the faction snapshot taken in the constructor, in the same order as
            // ActivateFactionChoices.
            var factionToActivate = _factionsToActivate.Skip(index).First();
            
            var faction = _factionService.GetFaction(factionToActivate);
            faction.Status = FactionStatus.Active;
            
            _uiElementService.HideUiElement(UIElementId.CheatWindow);
        }

        public string ActivateSpiritualUpgradeValue => " - No Spiritual Upgrade selected -";
        
        public List<string> UnlockSpiritualUpgradeChoices
        {
            get
            {
                var result = new List<string>();
                
                // The order comes from GetAllLockedUpgrades: trees by name, then upgrade types by
                // name, so the labels read "Tree: Type" in that order.
                foreach (var (upgrade, tree) in _lockedSpiritualUpgrades)
                {
                    result.Add($"{tree}: {upgrade.Definition.Type}");
                }
                
                return result;
            }
        }

        public void UnlockUpgrade(string value, int index)
        {
            if (value.Equals(ActivateSpiritualUpgradeValue))
            {
                return;
            }

            // Skip(index) walks the dictionary in the same order used to build
            // UnlockSpiritualUpgradeChoices, so the chosen label and the pair match.
            var lockedUpgrade = _lockedSpiritualUpgrades.Skip(index).First();
            
            var tree = _spiritualUpgradesService.GetTree(lockedUpgrade.Value);
            // The unlocked upgrade stays in _lockedSpiritualUpgrades, so the choices still reflect
            // the state when this view model was built.
            tree.ForceUnlock(lockedUpgrade.Key.Definition.Type);
            
            _uiElementService.HideUiElement(UIElementId.CheatWindow);
        }

        /// <summary>
        /// Lists each tree's upgrades that are not yet unlocked, including the final upgrade. Every
        /// tree gets a key, even when all of its upgrades are unlocked.
        /// </summary>
        private IDictionary<SpiritualUpgradeTreeType, List<ISpiritualUpgrade>> GetAllLockedUpgrades()
        {
            var upgrades = new Dictionary<SpiritualUpgradeTreeType, List<ISpiritualUpgrade>>();

            // Sorting by name keeps the dropdown order stable and readable, independent of the
            // enum's declared order.
            foreach (var treeType in Enums.GetValues<SpiritualUpgradeTreeType>().OrderBy(treeType => treeType.ToString()))
            {
                upgrades.Add(treeType, new List<ISpiritualUpgrade>());
                
                var tree = _spiritualUpgradesService.GetTree(treeType);

                foreach (var upgradeType in tree.AllUpgradesIncludingFinal.OrderBy(upgradeType => upgradeType.ToString()))
                {
                    if (tree.IsUnlocked(upgradeType))
                    {
                        continue;
                    }

                    var upgrade = tree.GetUpgrade(upgradeType);
                    upgrades[treeType].Add(upgrade);
                }
            }

            return upgrades;
        }

        /// <summary>
        /// Builds a new sequence on every read: all augmentations in enum order, followed by all
        /// body replacements. The empty list only seeds the Concat chain.
        /// </summary>
        public IEnumerable<AgentAugmentationAndBodyReplacementsViewModel> AgentAugmentationAndBodyReplacementsViewModels => new List<AgentAugmentationAndBodyReplacementsViewModel>()
            .Concat(Enums.GetValues<AgentAugmentation>().Select(augmentation =>
            {
                var agentVariationModifiers = _modifiers.Agent.Variation;
                return new AgentAugmentationAndBodyReplacementsViewModel(
                    agentVariationModifiers.GetAugmentation(augmentation), augmentation.ToString());
            }))
            .Concat(Enums.GetValues<AgentBodyReplacement>().Select(bodyReplacement =>
            {
                var agentVariationModifiers = _modifiers.Agent.Variation;
                return new AgentAugmentationAndBodyReplacementsViewModel(
                    agentVariationModifiers.GetBodyReplacement(bodyReplacement), bodyReplacement.ToString());
            }));

        public string UnlockAchievementValue => " - No Achievement selected -";
        
        public List<string> UnlockAchievementChoices => _achievementService.Achievements
            .Select(achievement => $"{achievement.Id}: {achievement.Name} ({achievement.Description})")
            .ToList();
        
        public void UnlockAchievement(string value, int index)
        {
            if (value.Equals(UnlockAchievementValue))
            {
                return;
            }

            // Indexes the service list directly. This lines up with UnlockAchievementChoices
            // because both are read from the same list in the same order.
            var achievement = _achievementService.Achievements[index];
            _achievementService.Unlock(achievement.Id);
        }
        
        public void ClearAllAchievements()
        {
            _achievementService.ClearAll();
        }

        /// <summary>
        /// Shared by the immediate path and the confirmed path of ShowEvent, so both hide the
        /// window the same way after showing the event.
        /// </summary>
        private void ShowEventAndHideCheatWindow(IEvent eventToShow)
        {
            _eventService.ShowEvent(eventToShow.EventDefinition.Id);
            _uiElementService.HideUiElement(UIElementId.CheatWindow);
        }
    }
}
