/*
 * Defines the two entry types of the rewards splash, each a view plus a small view model. A
 * journey item entry shows an icon, the uppercase name and a tooltip with the item name and its
 * effect. A resource entry shows an icon, the uppercase name and the amount. The view models hold
 * only the enum value, plus the amount for resources, and derive every display string from it on
 * read.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.RewardsSplash.Rewards
{
    public class JourneyRewardsSplashJourneyItemRewardView : View<JourneyRewardsSplashJourneyItemRewardViewModel>
    {
        [Q("icon")]
        private VisualElement _icon = null!;
        [Q("name")]
        private Label _nameLabel = null!;

        public override IDisposable Bind(JourneyRewardsSplashJourneyItemRewardViewModel viewModel)
        {
            // The tooltip is attached to the whole entry template, not just the icon.
            TemplateRoot.BindTooltip(viewModel.Description, false);
            _icon.AddToClassList(viewModel.IconClassName);
            _nameLabel.text = viewModel.Name;

            return this;
        }
    }

    public class JourneyRewardsSplashJourneyItemRewardViewModel
    {
        private readonly JourneyItem _journeyItem;
        
        public JourneyRewardsSplashJourneyItemRewardViewModel(JourneyItem journeyItem)
        {
            _journeyItem = journeyItem;
        }

        public string IconClassName => _journeyItem.ToIconClass();

        public string Name => _journeyItem.ToNameLocaKey().Localize().ToAllcaps();

        /// <summary>
        /// Built as a function, so the white-tinted name and the effect text, separated by a blank
        /// line, are localized when the tooltip asks for them.
        /// </summary>
        public Func<string> Description => () => $"{_journeyItem.ToNameLocaKey().Localize().ToWhite()}\n\n{_journeyItem.LocalizeEffect()}";
    }

    public class JourneyRewardsSplashResourceRewardView : View<JourneyRewardsSplashResourceRewardViewModel>
    {
        [Q("icon")]
        private VisualElement _icon = null!;
        [Q("name")]
        private Label _nameLabel = null!;
        [Q("amount")]
        private Label _amountLabel = null!;

        public override IDisposable Bind(JourneyRewardsSplashResourceRewardViewModel viewModel)
        {
            // Strips earlier resource icon classes, so a reused element shows only the new icon.
            _icon.RemoveFromClassList(name => name.StartsWith("icon--resource-"));
            _icon.AddToClassList(viewModel.IconClassName);
            _amountLabel.text = viewModel.Amount;
            _nameLabel.text = viewModel.Name;

            return this;
        }
    }
    
    public class JourneyRewardsSplashResourceRewardViewModel
    {
        private readonly ResourceType _resourceType;
        private readonly int _amount;
        
        public JourneyRewardsSplashResourceRewardViewModel(ResourceType resourceType, int amount)
        {
            _resourceType = resourceType;
            _amount = amount;
        }

        public string IconClassName => _resourceType.ToIconClass();

        public string Name => _resourceType.ToNameLocaKey().Localize().ToAllcaps();

        /// <summary>
        /// The amount is shown exactly as stored; the splash view model creates these entries only
        /// for amounts above zero.
        /// </summary>
        public string Amount => _amount.ToString();
    }
}
