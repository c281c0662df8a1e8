/*
 * Fills the rewards splash of a concluded journey. Visibility comes from the view model's stream,
 * while the title, description and button label are set once. The button is wired to collecting
 * rewards and to its hover sound. Two containers list resource rewards and journey item rewards,
 * each built by its own injected factory from the view model's streams.
 */
using System;
using Cysharp.Threading.Tasks;
using RALVALOR.Game.UI.JourneyWindow.RewardsSplash.Rewards;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.JourneyWindow.RewardsSplash
{
    public class JourneyRewardsSplashView : View<JourneyRewardsSplashViewModel>
    {
        [Inject]
        private ViewFactory<JourneyRewardsSplashResourceRewardView> _resourceRewardViewFactory = null!;
        [Inject]
        private ViewFactory<JourneyRewardsSplashJourneyItemRewardView> _journeyItemRewardViewFactory = null!;
        
        [Q("title")]
        private Label _titleLabel = null!;
        [Q("description")]
        private Label _descriptionLabel = null!;
        [Q("collect-rewards")]
        private Button _collectRewardsButton = null!;
        [Q("rewards-resources")]
        private VisualElement _rewardsResources = null!;
        [Q("rewards-journey-items")]
        private VisualElement _rewardsJourneyItems = null!;

        public override IDisposable Bind(JourneyRewardsSplashViewModel viewModel)
        {
            TemplateRoot.BindDisplay(viewModel.IsVisible).AddTo(this);

            _titleLabel.text = viewModel.Title;
            _descriptionLabel.text = viewModel.Description;
            _collectRewardsButton.text = viewModel.CollectRewardsButtonLabel;
            _collectRewardsButton.Bind(viewModel.CollectRewards).AddTo(this);
            _collectRewardsButton.BindHover(viewModel.CollectRewardsHover).AddTo(this);
            
            // Each container receives a reward sequence stream that starts empty, and the matching
            // factory creates one child view per reward view model.
            _rewardsResources.Bind(viewModel.ResourceRewardViewModels, _resourceRewardViewFactory.Create).AddTo(this);
            _rewardsJourneyItems.Bind(viewModel.JourneyItemRewardViewModels, _journeyItemRewardViewFactory.Create).AddTo(this);
            
            return this;
        }
    }
}
