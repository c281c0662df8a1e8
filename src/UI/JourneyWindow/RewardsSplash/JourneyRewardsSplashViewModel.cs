/*
 * Drives the rewards splash shown once a journey has concluded and is still preparing for
 * conclusion. Visibility and both reward lists follow the journey's change stream under that same
 * condition. The lists come from the journey inventory: every resource type and journey item is
 * checked, and only those with a positive amount are kept. Collecting rewards concludes the
 * journey and then hides the splash through the UI element service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Game.UI.JourneyWindow.RewardsSplash.Rewards;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.RewardsSplash
{
    public class JourneyRewardsSplashViewModel
    {
        private static readonly LocaKey TitleLocaKey = new(TableReferenceId.UserInterface, "rewardsSplash.title");
        private static readonly LocaKey DescriptionLocaKey = new(TableReferenceId.UserInterface, "rewardsSplash.description");
        private static readonly LocaKey CollectRewardsLocaKey = new(TableReferenceId.UserInterface, "rewardsSplash.collectRewards");
        
        private readonly IJourney _journey;
        private readonly IUIElementService _uiElementService;

        public string Title => TitleLocaKey.Localize();

        public string Description => DescriptionLocaKey.Localize();

        public string CollectRewardsButtonLabel => CollectRewardsLocaKey.Localize().ToAllcaps();

        /// <summary>
        /// Emits on every journey change and is true only while both the Concluded status and the
        /// preparing flag hold.
        /// </summary>
        public IObservable<bool> IsVisible => _journey.OnChangedAsObservable().Select(journey => journey.Status == JourneyStatus.Concluded && journey.IsPreparingForConclusion);

        /// <summary>
        /// Changes outside the splash condition emit nothing here. StartWith gives subscribers an
        /// empty list before the first matching change.
        /// </summary>
        public IObservable<IEnumerable<JourneyRewardsSplashJourneyItemRewardViewModel>> JourneyItemRewardViewModels =>
            _journey.OnChangedAsObservable()
                .Where(journey => journey.Status == JourneyStatus.Concluded && journey.IsPreparingForConclusion)
                .Select(journey => journey.Inventory)
                .Select(GetJourneyItemRewardViewModels)
                .StartWith(Enumerable.Empty<JourneyRewardsSplashJourneyItemRewardViewModel>());
        
        /// <summary>
        /// This iterator reads the inventory only when it is enumerated, walks JourneyItem values
        /// in enum order and yields an entry for each item with an amount above zero. The amount
        /// itself is not passed on, so two of an item still give a single entry.
        /// </summary>
        private IEnumerable<JourneyRewardsSplashJourneyItemRewardViewModel> GetJourneyItemRewardViewModels(IJourneyInventory inventory)
        {
            foreach (JourneyItem journeyItem in Enums.GetValues<JourneyItem>())
            {
                var slotIdentifier = new JourneyItemInventorySlotIdentifier(journeyItem);
                int amount = inventory.Amount(slotIdentifier);
                
                if (amount > 0)
                {
                    yield return new JourneyRewardsSplashJourneyItemRewardViewModel(journeyItem);
                }
            }
        }
        
        public IObservable<IEnumerable<JourneyRewardsSplashResourceRewardViewModel>> ResourceRewardViewModels =>
            _journey.OnChangedAsObservable()
                .Where(journey => journey.Status == JourneyStatus.Concluded && journey.IsPreparingForConclusion)
                .Select(journey => journey.Inventory)
                .Select(GetResourceRewardViewModels)
                .StartWith(Enumerable.Empty<JourneyRewardsSplashResourceRewardViewModel>());
        
        /// <summary>
        /// Walks ResourceType values the same way, but the amount travels with the entry. For
        /// example, with 3 of one resource and 0 of another, only one view model is yielded, and it
        /// shows 3.
        /// </summary>
        private IEnumerable<JourneyRewardsSplashResourceRewardViewModel> GetResourceRewardViewModels(IJourneyInventory inventory)
        {
            foreach (ResourceType resourceType in Enums.GetValues<ResourceType>())
            {
                var slotIdentifier = new JourneyResourceInventorySlotIdentifier(resourceType);
                int amount = inventory.Amount(slotIdentifier);
                
                if (amount > 0)
                {
                    yield return new JourneyRewardsSplashResourceRewardViewModel(resourceType, amount);
                }
            }
        }

        public JourneyRewardsSplashViewModel(IJourney journey, IUIElementService uiElementService)
        {
            _journey = journey;
            _uiElementService = uiElementService;
        }
        
        /// <summary>
        /// The IsConcluded guard makes clicks after the first conclusion do nothing: no second
        /// sound and no second hide request.
        /// </summary>
        public void CollectRewards()
        {
            if (!_journey.IsConcluded)
            {
                FabricEventManager.PostEvent(FabricEventName.UiAreaExplorationResultsClick);
            
                _journey.Conclude();
                // Hiding comes after Conclude, so the splash is hidden only once the Conclude call
                // has returned.
                _uiElementService.HideUiElement(UIElementId.AreaExplorationResultsSplash);
            }
        }

        public void CollectRewardsHover() => FabricEventManager.PostEvent(FabricEventName.UiAreaExplorationResultsHover);
    }
}
