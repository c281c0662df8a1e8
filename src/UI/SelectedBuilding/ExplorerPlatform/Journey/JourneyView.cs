/*
 * Binds the journey panel of a selected explorer platform. It has a loadout area with a start
 * button and an ongoing-journey area showing direction, background, explorer portraits, title,
 * fear, discontent and sectors uncovered. Both the start button and a left click on the ongoing
 * area call the view model's Select. The LoadoutVisible and OngoingVisible observables decide
 * which area is displayed, and the whole template is hidden when there is no journey.
 */
using System;
using System.Text.RegularExpressions;
using RALVALOR.Game.UI.Agents;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.SelectedBuilding.ExplorerPlatform.Journey
{
    public class JourneyView : View<JourneyViewModel>
    {
        /// <summary>
        /// Used as the item factory when the explorers collection is bound, creating one portrait
        /// view per explorer.
        /// </summary>
        [Inject]
        private ViewFactory<AgentPortraitView> _agentPortraitViewFactory;

        [Q("loadout")]
        private VisualElement _loadout;

        [Q("loadout.journey-open-button")]
        private Button _openButton;

        [Q("loadout.journey-open-label")]
        private Label _openLabel;

        [Q("ongoing")]
        private VisualElement _ongoing;

        [Q("ongoing.background")]
        private VisualElement _ongoingBackground;

        [Q("ongoing.explorers")]
        private VisualElement _ongoingExplorers;

        [Q("ongoing.direction")]
        private Label _direction;

        [Q("ongoing.title")]
        private Label _ongoingTitle;

        [Q("ongoing.fear")]
        private Label _ongoingFear;

        [Q("ongoing.discontent")]
        private Label _ongoingDiscontent;

        [Q("ongoing.sectors-uncovered-name")]
        private Label _ongoingSectorsUncoveredName;

        [Q("ongoing.sectors-uncovered-value")]
        private Label _ongoingSectorsUncoveredValue;

        public override IDisposable Bind(JourneyViewModel viewModel)
        {
            // HasJourney is read once. When it is false, the root is hidden and nothing is bound,
            // so no subscriptions exist for this view.
            if (viewModel.HasJourney)
            {
                TemplateRoot.style.display = DisplayStyle.Flex;

                _loadout.BindDisplay(viewModel.LoadoutVisible)
                    .AddTo(this);

                _openButton.BindEnabled(viewModel.OpenButtonEnabled)
                    .AddTo(this);
                _openButton.Bind(viewModel.Select)
                    .AddTo(this);
                _openButton.BindTooltip(viewModel.StartJourneyButtonDescription);
                // The caption is assigned once as plain text at bind time and does not follow
                // later changes.
                _openLabel.text = viewModel.StartJourneyButtonCaption;

                _ongoing.BindDisplay(viewModel.OngoingVisible)
                    .AddTo(this);
                _ongoing.BindLeftClick(viewModel.Select)
                    .AddTo(this);

                _direction.Bind(viewModel.OngoingDirection)
                    .AddTo(this);
                // The predicate accepts class names that begin with "background-" followed by at
                // least one digit, such as background-2 or background-14, but not background-dark.
                // BindClass receives it alongside the class-name observable.
                _ongoingBackground.BindClass(viewModel.OngoingBackgroundClassName, name =>
                        Regex.Match(name, "^background-\\d+")
                            .Success)
                    .AddTo(this);

                _ongoingExplorers.Bind(viewModel.Explorers, _agentPortraitViewFactory.Create)
                    .AddTo(this);

                _ongoingTitle.Bind(viewModel.OngoingTitle)
                    .AddTo(this);
                _ongoingFear.Bind(viewModel.OngoingFear)
                    .AddTo(this);
                _ongoingDiscontent.Bind(viewModel.OngoingDiscontent)
                    .AddTo(this);

                // The sectors label name is static text set once; only the value next to it is
                // observed.
                _ongoingSectorsUncoveredName.text = viewModel.SectorsUncoveredName;
                _ongoingSectorsUncoveredValue.Bind(viewModel.SectorsUncoveredValue)
                    .AddTo(this);
            }
            else
            {
                TemplateRoot.style.display = DisplayStyle.None;
            }

            return this;
        }
    }
}
