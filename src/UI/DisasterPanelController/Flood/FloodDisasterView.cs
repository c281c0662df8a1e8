/*
 * Connects the flood disaster panel's UI elements to a FloodDisasterViewModel. Each Label and
 * Button field is tied to the element named in its Q attribute. Bind pushes the view model's
 * observables, tooltips, CSS class and toggle command into those elements. Bind dereferences every
 * field, so it must run after they hold their elements.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.DisasterPanelController.Flood
{
    public class FloodDisasterView : View<FloodDisasterViewModel>
    {
        [Q("flood.title")]
        private Label _title;

        [Q("flood.stage-timing.label")]
        private Label _stageTimingLabel;
        [Q("flood.stage-timing.time")]
        private Label _stageTimingTime;

        [Q("flood.agents-in-water-counter.current")]
        private Label _agentsInWaterCurrent;
        [Q("flood.agents-in-water-counter.total")]
        private Label _agentsInWaterTotal;

        [Q("flood.danger")]
        private Label _dangerLabel;
        
        [Q("flood.stay-out-of-water-control")]
        private Button _stayOutOfWaterControl;

        public override IDisposable Bind(FloodDisasterViewModel viewModel)
        {
            // Title is copied once as a plain value at bind time, so later changes to it never
            // reach the label.
            _title.text = viewModel.Title;

            _stageTimingLabel
                .Bind(viewModel.StageTimingLabel)
                .AddTo(this);
            _stageTimingTime
                .Bind(viewModel.StageTimingTime)
                .AddTo(this);

            _agentsInWaterCurrent
                .Bind(viewModel.AgentsInWaterCurrent)
                .AddTo(this);
            _agentsInWaterTotal
                .Bind(viewModel.AgentsInWaterTotal)
                .AddTo(this);

            _dangerLabel
                .BindTooltip(viewModel.WaterTentacleChanceDescription)
                .AddTo(this);
            // The danger label carries both a tooltip binding and a text binding, each a separate
            // subscription on the same element.
            _dangerLabel
                .Bind(viewModel.Danger)
                .AddTo(this);
            
            _stayOutOfWaterControl
                .Bind(viewModel.ToggleStayOutOfWater)
                .AddTo(this);
            
            _stayOutOfWaterControl
                .BindTooltip(viewModel.StayOutOfWaterDescription);
            _stayOutOfWaterControl
                .BindClass(viewModel.StayOutOfWaterActiveClass)
                .AddTo(this);

            // Returning the view as the IDisposable lets the caller end everything registered on
            // it through AddTo(this).
            return this;
        }
    }
}
