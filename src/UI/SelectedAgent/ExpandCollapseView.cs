/*
 * Renders the expand and collapse controls of the selected-agent panel and switches the panel
 * root's layout class from the shared expanded state. Bind hooks the root classes, the button
 * containers' display and the button clicks to the view model, and ties every subscription to this
 * view. Button captions are set once at bind time and are not updated afterwards.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedAgent
{
    public class ExpandCollapseView : View<ExpandCollapseViewModel>
    {
        private VisualElement _root;
        private Button _expandButton;
        private Button _collapseButton;
        private VisualElement _expandButtonContainer;
        private VisualElement _collapseButtonContainer;

        protected override void Initialize()
        {
            _root = TemplateRoot.Q("root");
            _expandButtonContainer = TemplateRoot.Q("expand-button-container");
            _expandButton = TemplateRoot.Q<Button>("expand-button");
            _collapseButtonContainer = TemplateRoot.Q("collapse-button-container");
            _collapseButton = TemplateRoot.Q<Button>("collapse-button");
        }

        public override System.IDisposable Bind(ExpandCollapseViewModel viewModel)
        {
            // The collapsed binding toggles bottom-ui from the negated Expanded flag and the
            // expanded binding toggles popup-full from the plain flag, so for each Expanded value
            // one class is on and the other is off.
            _root
                .BindClass(viewModel.CollapsedClassName)
                .AddTo(this);
            _root
                .BindClass(viewModel.ExpandedClassName)
                .AddTo(this);

            // Only one button container is displayed at a time: expand while collapsed, collapse
            // while expanded.
            _expandButtonContainer
                .BindDisplay(viewModel.ExpandButtonVisible)
                .AddTo(this);
            _expandButton
                .Bind(viewModel.Expand)
                .AddTo(this);
            _expandButton.text = viewModel.ExpandButtonText;
            _collapseButtonContainer
                .BindDisplay(viewModel.CollapseButtonVisible)
                .AddTo(this);
            _collapseButton
                .Bind(viewModel.Collapse)
                .AddTo(this);
            _collapseButton.text = viewModel.CollapseButtonText;

            return this;
        }
    }
}
