/*
 * Base for the inner conflict row views. It tags the template root with a status class and fills
 * in the conflict name, both participant faction names and the right-hand background. Subclasses
 * call this Bind first and then fill their own fields.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using static RALVALOR.Game.Util.UiToolkit.Extensions.UiToolkitBindingExtensions;
using static RALVALOR.Game.Util.UiToolkit.Extensions.UiToolkitExtensions;

namespace RALVALOR.Game.UI.Cohesion.InnerConflicts
{
    public abstract class InnerConflictView : View<InnerConflictViewModel>
    {
        [Q("inner-conflict-name")]
        private Label _name;
        [Q("background-right")]
        private VisualElement _backgroundRight;
        [Q("faction-name-first")]
        private Label _factionNameFirst;
        [Q("faction-name-second")]
        private Label _factionNameSecond;

        public override IDisposable Bind(InnerConflictViewModel viewModel)
        {
            TemplateRoot.AddToClassList(viewModel.StatusClassName);
            _name.text = viewModel.Name;
            // Every background style class is removed before the current one is added, so the
            // element carries only one of them after each bind.
            _backgroundRight.RemoveFromClassList(Enums.GetValues<BackgroundId>().Select(id => id.ToBackgroundStyleClassName()));
            _backgroundRight.AddToClassList(viewModel.BackgroundRightClassName);
            _factionNameFirst.text = viewModel.FactionNameFirst;
            _factionNameSecond.text = viewModel.FactionNameSecond;
            return this;
        }
    }
}
