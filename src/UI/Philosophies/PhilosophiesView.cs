using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
#if UNITY_EDITOR
using UnityEditor.UIElements;
#endif
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Philosophies {
    public class PhilosophiesView : View<PhilosophiesViewModel> {

        [Q("title")] private Label _titleLabel = default;
        [Q("improvement-protection-axis-indicator")] private VisualElement _improvementProtectionAxisIndicatorView = default;
        [Q("freedom-control-axis-indicator")] private VisualElement _freedomControlAxisIndicatorView = default;
        [Q("cross-indicator")] private VisualElement _crossIndicatorView = default;

        [Q("philosophy-protection")] private VisualElement _protection = default;
        [Q("philosophy-improvement")] private VisualElement _improvement = default;
        [Q("philosophy-freedom")] private VisualElement _freedom = default;
        [Q("philosophy-control")] private VisualElement _control = default;

        [Q("philosophy-protection.philosophy-label")] private Label _protectionPhilosophyLabel = default;
        [Q("philosophy-improvement.philosophy-label")] private Label _improvementPhilosophyLabel = default;
        [Q("philosophy-freedom.philosophy-label")] private Label _freedomPhilosophyLabel = default;
        [Q("philosophy-control.philosophy-label")] private Label _controlPhilosophyLabel = default;

        [Q("quadrant-selection")] private VisualElement _quadrantSelection = default;
        [Q("quadrant-selection.prev-quadrant")] private Button _quadrantBackButton = default;
        [Q("quadrant-selection.next-quadrant")] private Button _quadrantNextButton = default;
        [Q("quadrant-selection.quadrant-name")] private Label _quadrantNameLabel = default;

        [Q("freedom-control-axis-highlight")] private VisualElement _freedomControlAxisHighlight = default;
        [Q("improvement-protection-axis-highlight")] private VisualElement _improvementProtectionAxisHighlight = default;

        public override IDisposable Bind(PhilosophiesViewModel viewModel) {
            _titleLabel.text = viewModel.Title;

            _protectionPhilosophyLabel.text = viewModel.ProtectionTitle;
            _protection.BindTooltip(viewModel.ProtectionDescription);
            _improvementPhilosophyLabel.text = viewModel.ImprovementTitle;
            _improvement.BindTooltip(viewModel.ImprovementDescription);
            _freedomPhilosophyLabel.text = viewModel.FreedomTitle;
            _freedom.BindTooltip(viewModel.FreedomDescription);
            _controlPhilosophyLabel.text = viewModel.ControlTitle;
            _control.BindTooltip(viewModel.ControlDescription);

            _improvementProtectionAxisIndicatorView.As<PhilosophyAxisIndicatorView>()
                .Bind(viewModel.ImprovementProtectionAxisIndicatorViewModel)
                .AddTo(this);

            _freedomControlAxisIndicatorView.As<PhilosophyAxisIndicatorView>()
                .Bind(viewModel.FreedomControlAxisIndicatorViewModel)
                .AddTo(this);

            _crossIndicatorView.As<PhilosophyCrossIndicatorView>()
                .Bind(viewModel.CrossIndicatorViewModel)
                .AddTo(this);

            _quadrantSelection
                .BindDisplay(viewModel.QuadrantSelectionVisible)
                .AddTo(this);
            _quadrantBackButton
                .Bind(viewModel.SelectPrevious)
                .AddTo(this);
            _quadrantNextButton
                .Bind(viewModel.SelectNext)
                .AddTo(this);
            _quadrantNameLabel
                .Bind(viewModel.QuadrantName)
                .AddTo(this);

            HighlightOnHover(_freedomControlAxisHighlight, _freedom, _control);
            HighlightOnHover(_improvementProtectionAxisHighlight, _protection, _improvement);

            return this;
        }

        private void HighlightOnHover(VisualElement axis, VisualElement left, VisualElement right) {
            var hover = Observable.Merge(left.OnMouseOverAsObservable(), right.OnMouseOverAsObservable());
            axis
                .BindClass(hover.Select(hovered => Tuple.Create("highlighted", hovered)))
                .AddTo(this);
        }
    }
}
