/*
 * Binds a riot-or-panic view model to a UI Toolkit template with a title, a needle icon and a
 * meter. Initialize caches the template elements and must run before Bind, which reads them. Bind
 * sets the title once, then subscribes the elements to view model streams for classes, tooltips
 * and meter height; each subscription is added to the view, so disposing the returned view ends
 * them all.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using UniRx;

namespace RALVALOR.Game.UI.Tribe.RiotAndPanic
{
    public class RiotAndPanicView : View<IRiotAndPanicViewModel>
    {
        private Label _titleLabel;
        private VisualElement _needle;
        private VisualElement _meter;
        private VisualElement _meterValue;

        protected override void Initialize()
        {
            _titleLabel = TemplateRoot.Q<Label>("label");
            _needle = TemplateRoot.Q("needle");
            _meter = TemplateRoot.Q("meter");
            _meterValue = _meter.Q("meter-value");
        }

        public override IDisposable Bind(IRiotAndPanicViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;

            // Direction and colour come from separate streams on one needle; each predicate covers
            // the class-name family of its own stream, icon-up/icon-down prefixes here and exact
            // icon-green/icon-red below.
            _needle
                .BindClass(viewModel.NeedleUpDownClassName,
                    value => value.StartsWith("icon-up") || value.StartsWith("icon-down"))
                .AddTo(this);

            _needle
                .BindClass(viewModel.NeedleColorClassName,
                    value => value.Equals("icon-green") || value.Equals("icon-red"))
                .AddTo(this);

            _meter.BindTooltip(viewModel.MeterDescription, false).AddTo(this);
            _needle.BindTooltip(viewModel.MeterDescription, false).AddTo(this);
            _titleLabel.BindTooltip(viewModel.MeterDescription, false).AddTo(this);

            _meterValue.BindStyle(viewModel.MeterHeight, (element, value) =>
                {
                    element.style.height = value;
                })
                .AddTo(this);

            _meterValue
                .BindClass(viewModel.MeterColorClassName,
                    value => value.Equals("green") || value.Equals("red"))
                .AddTo(this);

            return this;
        }
    }
}
