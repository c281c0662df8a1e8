/*
 * Connects the locust disaster panel's elements, looked up by the names in their Q attributes, to
 * a LocustDisasterViewModel. Bind wires each element to one of the view model's observables or to
 * its toggle action. It registers most of the resulting subscriptions with the view through AddTo
 * and returns the view itself as the binding's disposable handle.
 */
namespace RALVALOR.Game.UI.DisasterPanelController.Locust
{
	using System;
	using UnityEngine.UIElements;
	using Util .UiToolkit;
	using Util.UiToolkit.Extensions;

	public class LocustDisasterView : View<LocustDisasterViewModel>
	{
		/// <summary>
		/// Each Q name must match an element in the panel template for the field to be filled
		/// before Bind runs.
		/// </summary>
		[Q("locust.title")]
		private Label _title;

		[Q("locust.wave-timing")]
		private VisualElement _waveTiming;

		[Q("locust.wave-timing.label")]
		private Label _waveTimingLabel;

		[Q("locust.wave-timing.time")]
		private Label _waveTimingTime;

		[Q("locust.hive-counter")]
		private VisualElement _hiveCounter;

		[Q("locust.hive-counter.current")]
		private Label _hiveCounterCurrent;

		[Q("locust.hive-counter.total")]
		private Label _hiveCounterTotal;

		[Q("locust.wave-strength")]
		private Label _waveStrength;

		[Q("locust.global-should-kill-locust-hives-control")]
		private Button _globalShouldKillLocustHivesButton;

		public override IDisposable Bind(LocustDisasterViewModel viewModel)
		{
			// The predicate confines this class binding to names starting with "locust-stage-", so
			// the root carries the stage's style class.
			TemplateRoot
				.BindClass(viewModel.StageClassName, className => className.StartsWith("locust-stage-"))
				.AddTo(this);
			_title
				.Bind(viewModel.StageTitle)
				.AddTo(this);

			_waveTimingLabel.Bind(viewModel.WaveTimingLabel).AddTo(this);
			_waveTimingTime.Bind(viewModel.WaveTimingTime).AddTo(this);

			_waveTiming.BindTooltip(viewModel.WaveTimingDescription).AddTo(this);

			// The hive counter container shows or hides as a whole, while its current and total
			// labels update independently.
			_hiveCounter.BindVisibility(viewModel.HiveCounterVisible).AddTo(this);
			_hiveCounterCurrent.Bind(viewModel.HiveCounterCurrent).AddTo(this);
			_hiveCounterTotal.Bind(viewModel.HiveCounterTotal).AddTo(this);

			_waveStrength.Bind(viewModel.WaveStrength).AddTo(this);
			_waveStrength.BindTooltip(viewModel.WaveStrengthDescription).AddTo(this);

			// A left click runs the view model's toggle, and the button's active class and tooltip
			// reflect the resulting state.
			_globalShouldKillLocustHivesButton
				.BindLeftClick(viewModel.ToggleGlobalShouldKillLocustHives)
				.AddTo(this);
			_globalShouldKillLocustHivesButton.BindClass(viewModel.GlobalShouldKillLocustHivesActiveClass).AddTo(this);
			_globalShouldKillLocustHivesButton.BindTooltip(viewModel.GlobalShouldKillLocustHivesDescription);

			return this;
		}
	}
}
