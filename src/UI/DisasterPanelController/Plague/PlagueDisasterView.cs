/*
 * Binds the plague panel's labels and stop-interactions button to the plague view model. The title
 * is assigned once. The sick counts, button action, tooltips, classes and wave timing are bound to
 * view model values. Every binding is added to this view, so disposing the returned handle tears
 * them all down.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.DisasterPanelController.Plague
{
    public class PlagueDisasterView : View<PlagueDisasterViewModel>
    {
        [Q("plague.title")] 
        private Label _title;
        
        [Q("plague.agents-being-sick.current")]
        private Label _agentsBeingSickCurrent;

        [Q("plague.agents-being-sick.total")]
        private Label _agentsBeingSickTotal;
        
        [Q("plague.stop-interactions-control")]
        private Button _stopInteractionsControl;

        [Q("plague.wave-timing")]
        private VisualElement _waveTiming;

        [Q("plague.wave-timing.label")]
        private Label _waveTimingLabel;
        
        [Q("plague.wave-timing.time")]
        private Label _waveTimingTime;
        
        public override IDisposable Bind(PlagueDisasterViewModel viewModel)
        {
            // Plain assignment, so the title is not updated after binding.
            _title.text = viewModel.Title;
            _agentsBeingSickCurrent.Bind(viewModel.AgentsBeingSickCurrent).AddTo(this);
            _agentsBeingSickTotal.Bind(viewModel.AgentsBeingSickTotal).AddTo(this);
            
            // A click on the button invokes the view model's Activate.
            _stopInteractionsControl.Bind(viewModel.Activate).AddTo(this);
            _stopInteractionsControl.BindTooltip(viewModel.StopInteractionsDescription).AddTo(this);
            // The predicate matches classes beginning with "status-", limiting this class binding
            // to that prefix so the button's other classes are left alone.
            _stopInteractionsControl.BindClass(viewModel.StopInteractionsStatusClass,
                className => className.StartsWith("status-")).AddTo(this);
            // A second class binding for whether the control can be activated, separate from the
            // status-prefixed one.
            _stopInteractionsControl.BindClass(viewModel.StopInteractionsCanBeActivatedClass).AddTo(this);
            _waveTiming.BindTooltip(viewModel.WaveTimingDescription).AddTo(this);
            _waveTimingLabel.Bind(viewModel.WaveTimingLabel).AddTo(this);
            _waveTimingTime.Bind(viewModel.WaveTimingTime).AddTo(this);

            return this;
        }
    }
}
