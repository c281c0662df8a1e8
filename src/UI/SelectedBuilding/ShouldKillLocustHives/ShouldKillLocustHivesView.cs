/*
 * Shows a toggle for the building's kill-locust-hives setting only when the building supports it.
 * In that case the root's display follows the locust plague state, the toggle's "active" class
 * follows the setting, and a left click flips it. Other buildings get a hidden root and no
 * subscriptions.
 */
using System;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.ShouldKillLocustHives
{
    public class ShouldKillLocustHivesView : View<ShouldKillLocustHivesViewModel>
    {
        [Q("should-kill-locust-hives.active-toggle")]
        VisualElement _activeToggle;
        [Q("should-kill-locust-hives-description")]
        Label _description;

        public override IDisposable Bind(ShouldKillLocustHivesViewModel viewModel)
        {
            if (viewModel.HasShouldKillLocustHives)
            {
                TemplateRoot
                    .BindDisplay(viewModel.IsVisible)
                    .AddTo(this);
                _activeToggle
                    .BindClass(viewModel.ActiveClassName)
                    .AddTo(this);
                _activeToggle
                    .BindLeftClick(viewModel.Toggle)
                    .AddTo(this);
                // The description is assigned once at bind time and is not observed.
                _description.text = viewModel.Description;
            }
            else
            {
                TemplateRoot.style.display = DisplayStyle.None;
            }

            return this;
        }
    }
}
