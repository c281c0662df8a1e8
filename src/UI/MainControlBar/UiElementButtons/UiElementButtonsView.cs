/*
 * Connects the panel buttons already in the template to their models. For each model it finds the
 * button by a name mapped from the element id, wraps it as a UiElementButtonView and binds it.
 * Every binding is handed to this view, which Bind returns.
 */
using System;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar.UiElementButtons
{
    public class UiElementButtonsView : View<UiElementButtonsViewModel>
    {
        public override IDisposable Bind(UiElementButtonsViewModel viewModel)
        {
            foreach (var buttonViewModel in viewModel.ViewModels)
            {
                GetButtonView(buttonViewModel.UIElementId)
                    .Bind(buttonViewModel)
                    .AddTo(this);
            }

            return this;
        }

        /// <summary>
        /// Maps each supported id to its button's name in the template. Any other id throws, so
        /// every id in the model list needs a case here and a matching named Button in the
        /// template.
        /// </summary>
        private UiElementButtonView GetButtonView(UIElementId elementId)
        {
            string name;
            switch (elementId)
            {
                case UIElementId.Worship:
                    name = "faith";
                    break;
                case UIElementId.Tribe:
                    name = "tribe";
                    break;
                case UIElementId.BuildingBlueprints:
                    name = "building";
                    break;
                case UIElementId.Cohesion:
                    name = "cohesion";
                    break;
                case UIElementId.AgentManagement:
                    name = "agents";
                    break;
                case UIElementId.BuildingUpgrade:
                    name = "building-upgrades";
                    break;
                case UIElementId.Philosophies:
                    name = "philosophies";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(elementId), elementId, null);
            }

            return TemplateRoot.Q<Button>(name).As<UiElementButtonView>();
        }
    }
}
