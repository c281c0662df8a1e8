/*
 * Binds the eclipse panel. The title is set once, and two labels count agents in shock against all
 * agents. A single button starts the eclipse ritual, and its tooltip, status class and the pair of
 * can/cannot-start classes all follow the view model's observables. Each subscription is handed to
 * the view with AddTo, and Bind returns the view as the disposable.
 */
namespace RALVALOR.Game.UI.DisasterPanelController.Eclipse
{
	using JetBrains.Annotations;
	using RALVALOR.Game.Util.UiToolkit;
	using RALVALOR.Game.Util.UiToolkit.Extensions;

	public class EclipseDisasterView : View<EclipseDisasterViewModel>
	{
		#region Serialized Fields

		[Q("eclipse.title")]
		[UsedImplicitly]
		private UnityEngine.UIElements.Label _title = null!;

		[Q("eclipse.agents-in-shock-counter.current")]
		[UsedImplicitly]
		private UnityEngine.UIElements.Label _agentsInShockCurrent = null!;

		[Q("eclipse.agents-in-shock-counter.total")]
		[UsedImplicitly]
		private UnityEngine.UIElements.Label _agentsInShockTotal = null!;

		[Q("eclipse.eclipse-ritual-control")]
		[UsedImplicitly]
		private UnityEngine.UIElements.Button _eclipseRitualControl = null!;

		#endregion

		public override System.IDisposable Bind(EclipseDisasterViewModel viewModel)
		{
			_title.text = viewModel.Title;

			_agentsInShockCurrent
				.Bind(viewModel.AgentsInShockCurrent)
				.AddTo(this);

			_agentsInShockTotal
				.Bind(viewModel.AgentsInShockTotal)
				.AddTo(this);

			_eclipseRitualControl
				.Bind(viewModel.StartEclipseRitual)
				.AddTo(this);

			_eclipseRitualControl
				.BindTooltip(viewModel.EclipseRitualDescription)
				.AddTo(this);

			// The predicate marks classes beginning with "status-" as owned by this binding,
			// matching the prefix the view model puts on every status class.
			_eclipseRitualControl
				.BindClass(viewModel.EclipseRitualStatusClass, className => className.StartsWith("status-"))
				.AddTo(this);

			// This class and the next are complements: the view model sets exactly one of them
			// true on every ritual change.
			_eclipseRitualControl
				.BindClass(viewModel.EclipseRitualCanBeStartedClass)
				.AddTo(this);

			_eclipseRitualControl
				.BindClass(viewModel.EclipseRitualCanNotBeStartedClass)
				.AddTo(this);

			return this;
		}
	}
}
