/*
 * Binds an event window. It sets the category class, background, title, description and optional
 * lore. It shows or hides the agents stage when the background has one, then binds the option
 * buttons. BindOptions pairs buttons with options by position in the enum, binding those that have
 * a view model and hiding the rest.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Backgrounds;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.EventWindow
{
    public class EventWindowView : View<EventWindowViewModel>
    {
        [Q("root")]
        private VisualElement _root;

        [Q("background-image")]
        private VisualElement _backgroundImage;

        [Q("header.title")]
        private Label _titleLabel;

        [Q("body.description")]
        private Label _descriptionLabel;

        [Q("body.options")]
        private VisualElement _options;

        [Q("lore")]
        private VisualElement _lore;

        [Q("lore-label")]
        private Label _loreText;

        public override IDisposable Bind(EventWindowViewModel viewModel)
        {
            // Any earlier category class is removed before the new one is added, so a reused root
            // carries at most the current category.
            _root.RemoveFromClassList(value => value.StartsWith("category-"));
            _root.AddToClassList(viewModel.CategoryClassName);
            _backgroundImage.As<BackgroundView>().Bind(viewModel.BackgroundViewModel).AddTo(this);

            _titleLabel.text = viewModel.Title;
            _descriptionLabel.text = viewModel.Description;
            _lore.SetDisplay(viewModel.HasLore);
            // Lore text is only localized and set when the definition has lore; otherwise the lore
            // container is just hidden.
            if (viewModel.HasLore)
            {
                _loreText.text = viewModel.Lore;
            }

            // Looked up under the background; a null result means this background has no agents
            // stage.
            var agentsStage = _backgroundImage.Query("agents-stage").Build().FirstOrDefault();
            if (agentsStage == null)
            {
                // Small event doesn't have agents stage so do nothing
            }
            else
            {
                agentsStage.SetDisplay(viewModel.HasAgentsStage);
            }
            
            BindOptions(viewModel);
            return this;
        }

        private void BindOptions(EventWindowViewModel viewModel)
        {
            var optionViewModels = viewModel.Options.ToArray();
            // The i-th button child stands for the i-th EventOption value, so there must be at
            // least as many buttons as enum values or the indexing throws.
            var options = Enums.GetValues<EventOption>().ToArray();
            var optionElements = _options.Query().Children<Button>().ToList();
            for (var i = 0; i < options.Length; i++)
            {
                var option = options[i];
                var optionElement = optionElements[i];

                // No view model means the option is unavailable for this event or its condition
                // evaluated to hidden.
                var optionViewModel = optionViewModels.FirstOrDefault(o => o.Option == option);
                if (optionViewModel != null)
                {
                    optionElement.As<EventWindowOptionView>().Bind(optionViewModel).AddTo(this);
                }
                else
                {
                    // Such buttons are hidden rather than removed, so the positional pairing stays
                    // intact.
                    optionElement.style.display = DisplayStyle.None;
                }
            }
        }
    }
}
