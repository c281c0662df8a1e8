/*
 * Supplies the eclipse panel with text and state drawn from the agent and eclipse ritual services.
 * The counters turn service counts into strings, and the ritual tooltip and button classes are
 * recomputed on each ritual change. StartEclipseRitual is the button's action. The status check
 * reads the emitted ritual, but the cost and cooldown are read from the service's current ritual.
 */
namespace RALVALOR.Game.UI.DisasterPanelController.Eclipse
{
	using System;
	using System.Text;
	using RALVALOR.Core.Audio.Fabric;
	using RALVALOR.Core.Localization;
	using RALVALOR.Core.Models.Agents;
	using RALVALOR.Core.Models.Disasters;
	using RALVALOR.Core.Models.EclipseRituals;
	using RALVALOR.Core.Models.ResourceStorages;
	using RALVALOR.Core.Util;
	using RALVALOR.Core.Util.UniRx;
	using UniRx;

	public class EclipseDisasterViewModel
	{
		#region Localization Keys

		private static readonly LocaKey EclipseRitualStartLocaKey
			= new(TableReferenceId.GameUI, "eclipseRitual.start");

		private static readonly LocaKey EclipseRitualOngoingLocaKey
			= new(TableReferenceId.GameUI, "eclipseRitual.ongoing");

		private static readonly LocaKey EclipseRitualCooldownLocaKey
			= new(TableReferenceId.GameUI, "eclipseRitual.cooldown");

		#endregion

		private readonly IAgentStatsService _agentStatsService;
		private readonly IAgentService _agentService;
		private readonly IEclipseRitualService _eclipseRitualService;

		public EclipseDisasterViewModel(
			IAgentStatsService agentStatsService,
			IAgentService agentService,
			IEclipseRitualService eclipseRitualService)
		{
			_agentStatsService = agentStatsService;
			_agentService = agentService;
			_eclipseRitualService = eclipseRitualService;
		}

		public string Title => DisasterType.Eclipse.ToNameLocaKey().Localize();

		public IObservable<string> AgentsInShockCurrent => _agentStatsService.AgentsInShockChangedAsObservable()
			.Select(value => $"{value}");

		public IObservable<string> AgentsInShockTotal => _agentService.OnAgentCountChangedAsObservable()
			.Select(value => $"{value}");

		/// <summary>
		/// Emits a function rather than a string, so the tooltip text is built each time the
		/// function is called.
		/// </summary>
		public IObservable<Func<string>> EclipseRitualDescription =>
			_eclipseRitualService.EclipseRitual.OnChangedAsObservable().Localize(eclipseRitual => () =>
			{
				var sb = new StringBuilder();
				switch (eclipseRitual.Status)
				{
					// Ready shows the influence cost, a blank line, then the start prompt.
					case EclipseRitualStatus.Ready:
						sb.Append(ResourceType.Influence.Localize(_eclipseRitualService.EclipseRitual.CostsInInfluence));
						sb.AppendNewLine();
						sb.AppendNewLine();
						sb.Append(EclipseRitualStartLocaKey.Localize());
						break;
					// Ongoing and both can-not-be-started statuses share the ongoing text.
					case EclipseRitualStatus.Ongoing:
					case EclipseRitualStatus.CanNotBeStartedNoCapacity:
					case EclipseRitualStatus.CanNotBeStartedNoInfluence:
						sb.Append(EclipseRitualOngoingLocaKey.Localize());
						break;
					case EclipseRitualStatus.Cooldown:
						// Remaining cooldown ticks are rendered as a timespan and filled into the
						// "cooldown" placeholder.
						sb.Append(EclipseRitualCooldownLocaKey.Format(new
						{
							cooldown = _eclipseRitualService.EclipseRitual.CooldownLeftInTicks.LocalizeTimespan(),
						}));
						break;
					default:
						// Any status not listed throws inside the function, that is, when the
						// tooltip text is requested.
						throw new ArgumentOutOfRangeException();
				}

				return sb.ToString();
			});

		public void StartEclipseRitual()
		{
			// When the service refuses a start, nothing happens, not even the sound.
			if (_eclipseRitualService.CanStartRitual == false)
				return;

			FabricEventManager.PostEvent(FabricEventName.UiDefaultCursorUseItem, Fabric.EventAction.PlaySound);

			_eclipseRitualService.StartEclipseRitual();
		}

		/// <summary>
		/// StartWith pushes the current status first, so the button carries a status class right
		/// after binding rather than only after the first change. Each value becomes "status-" plus
		/// the status in kebab case.
		/// </summary>
		public IObservable<string> EclipseRitualStatusClass =>
			_eclipseRitualService.EclipseRitual.OnRitualStatusChangedAsObservable()
				.StartWith(_eclipseRitualService.EclipseRitual.Status).Select(
					status => "status-" + status.ToKebabCase());

		/// <summary>
		/// Both class streams come from the same change event with opposite flags, so exactly one
		/// of "can-be-started" and "can-not-be-started" is true after each change.
		/// </summary>
		public IObservable<Tuple<string, bool>> EclipseRitualCanBeStartedClass =>
			_eclipseRitualService.EclipseRitual.OnChangedAsObservable().Select(eclipseRitual =>
				new Tuple<string, bool>("can-be-started", eclipseRitual.CanStartRitual));

		public IObservable<Tuple<string, bool>> EclipseRitualCanNotBeStartedClass =>
			_eclipseRitualService.EclipseRitual.OnChangedAsObservable().Select(eclipseRitual =>
				new Tuple<string, bool>("can-not-be-started", !eclipseRitual.CanStartRitual));
	}
}
