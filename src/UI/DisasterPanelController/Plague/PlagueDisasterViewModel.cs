/*
 * Supplies the plague panel's text, style classes and stop-interactions action from the disaster,
 * agent, agent-stats and stop-interactions services. The sick counter pairs the sick-agent count
 * with the total agent count. Stop-interactions properties re-emit on every change of that
 * service's state. The wave-timing properties share OnDisasterStageChanged and switch to the
 * newest plague stage's change stream, so they always describe the current stage. Tooltip
 * properties emit Func<string> values that build their text each time they are called.
 */
namespace RALVALOR.Game.UI.DisasterPanelController.Plague
{
	using System;
	using System.Text;
	using Core.AgentBehaviour.StopAgentInteractions;
	using Core.Audio.Fabric;
	using Core.Localization;
	using Core.Models.Agents;
	using Core.Models.Disasters;
	using Core.Models.Disasters.Definitions.Plague.Stages;
	using Core.Models.ResourceStorages;
	using Core.Util;
	using Core.Util.UniRx;
	using UniRx;

	// Zenject Initialized
	// ReSharper disable once ClassNeverInstantiated.Global
	public class PlagueDisasterViewModel
	{
		/// <summary>
		/// Timing label shown while a further stage follows; the last stage uses the separate label
		/// key below.
		/// </summary>
		private static readonly LocaKey InfectTribeStageTimingLabelLocaKey = new(TableReferenceId.Disasters,
			"disasters.Plague.stages.InfectTribe.StageTiming.label");

		private static readonly LocaKey InfectTribeStageTimingDescriptionLocaKey = new(TableReferenceId.Disasters,
			"disasters.Plague.stages.InfectTribe.StageTiming.description");

		private static readonly LocaKey LastStageLabelStageTimingLocaKey = new(TableReferenceId.Disasters,
			"disasters.Plague.stages.Last.StageTiming.label");

		private static readonly LocaKey StopInteractionsDescriptionLocaKey = new(TableReferenceId.Disasters,
			"disasters.Plague.StopInteractions.description");

		private static readonly LocaKey StopInteractionsCooldownDescriptionLocaKey = new(TableReferenceId.Disasters,
			"disasters.Plague.StopInteractionsCooldown.description");

		private readonly IAgentService _agentService;

		private readonly IAgentStatsService _agentStatsService;

		private readonly IDisasterService _disasterService;

		private readonly IStopInteractionsService _stopInteractionsService;

		/// <summary>
		/// The four services are only stored here; every property subscribes to them lazily when
		/// read.
		/// </summary>
		public PlagueDisasterViewModel(IDisasterService disasterService,
			IAgentStatsService agentStatsService,
			IAgentService agentService,
			IStopInteractionsService stopInteractionsService)
		{
			_disasterService = disasterService;
			_agentStatsService = agentStatsService;
			_agentService = agentService;
			_stopInteractionsService = stopInteractionsService;
		}

		public string Title => DisasterType.Plague.ToNameLocaKey().Localize();

		/// <summary>
		/// Each change in the number of sick agents is emitted as plain text.
		/// </summary>
		public IObservable<string> AgentsBeingSickCurrent => _agentStatsService
			.AgentsBeingSickChangedAsObservable()
			.Select(value => $"{value}");

		/// <summary>
		/// The total is the overall agent count, so the counter reads sick agents out of all
		/// agents.
		/// </summary>
		public IObservable<string> AgentsBeingSickTotal => _agentService
			.OnAgentCountChangedAsObservable()
			.Select(value => $"{value}");

		/// <summary>
		/// The text depends on the status. Available shows the influence cost, a blank line, then
		/// the description with the total active duration. Active yields an empty string. Cooldown
		/// shows the remaining cooldown. Any other status throws only when the returned function is
		/// invoked.
		/// </summary>
		public IObservable<Func<string>> StopInteractionsDescription =>
			_stopInteractionsService
				.StopInteractions
				.OnChangedAsObservable()
				.Localize(stopInteractions => () =>
				{
					var builder = new StringBuilder();
					switch (stopInteractions.Status)
					{
						case StopInteractionsStatus.Available:
							builder.Append(ResourceType.Influence.Localize(stopInteractions.InfluenceCosts, "0"));
							builder.AppendNewLine();
							builder.AppendNewLine();
							builder.Append(StopInteractionsDescriptionLocaKey.Format(
								stopInteractions.TotalActiveDuration.LocalizeTimespan()));

							break;
						case StopInteractionsStatus.Active:
							// Note: Here should be nothing added
							break;
						case StopInteractionsStatus.Cooldown:
							builder.Append(StopInteractionsCooldownDescriptionLocaKey.Format(
								stopInteractions.CooldownLeftInTicks.LocalizeTimespan()));

							break;
						default:
							throw new ArgumentOutOfRangeException();
					}

					return builder.ToString();
				});

		/// <summary>
		/// The guard keeps both the sound and the influence charge from happening when activation
		/// is not allowed; the sound is posted before the service deducts influence and activates.
		/// </summary>
		public void Activate()
		{
			if (_stopInteractionsService.StopInteractions.CanBeActivated)
			{
				FabricEventManager.PostEvent(FabricEventName.StopPlague);
				_stopInteractionsService.RemoveInfluenceAndActivate();
			}
		}

		/// <summary>
		/// The status name is kebab-cased into a class, for example Cooldown becomes
		/// "status-cooldown".
		/// </summary>
		public IObservable<string> StopInteractionsStatusClass =>
			_stopInteractionsService
				.StopInteractions
				.OnChangedAsObservable()
				.Select(s => s.Status)
				.Select(status => $"status-{status.ToKebabCase()}");

		/// <summary>
		/// Pairs the fixed class name with the current flag, so the class is toggled on or off on
		/// each change.
		/// </summary>
		public IObservable<Tuple<string, bool>> StopInteractionsCanBeActivatedClass =>
			_stopInteractionsService
				.StopInteractions
				.OnChangedAsObservable()
				.Select(eclipseRitual => Tuple.Create("can-be-activated", eclipseRitual.CanBeActivated));

		/// <summary>
		/// Switch drops updates from a previous stage once a new plague stage arrives. The
		/// Next-null arm must precede the general arm, so the last stage gets its own label;
		/// definitions of any other type throw.
		/// </summary>
		public IObservable<string> WaveTimingLabel => OnDisasterStageChanged
			.Select(stage => stage.OnChangedAsObservable())
			.Switch()
			.Localize(stage =>
			{
				return stage.Definition switch
				{
					InfectTribeDisasterStageDefinition { Next: null } => LastStageLabelStageTimingLocaKey.Localize(),
					InfectTribeDisasterStageDefinition => InfectTribeStageTimingLabelLocaKey.Localize(),
					_ => throw new ArgumentOutOfRangeException()
				};
			});

		/// <summary>
		/// Re-emits the current stage's remaining active time as localized text on every change of
		/// that stage.
		/// </summary>
		public IObservable<string> WaveTimingTime => OnDisasterStageChanged
			.Select(stage => stage.OnChangedAsObservable())
			.Switch()
			.Localize(stage => stage.ActiveTimeLeft.LocalizeTimespan());

		/// <summary>
		/// Describes the next stage's infection ratio formatted as a percentage, for example 0.25
		/// becomes "25%". The last stage, with no next definition, yields an empty tooltip.
		/// </summary>
		public IObservable<Func<string>> WaveTimingDescription => OnDisasterStageChanged
			.Select(stage => stage.OnChangedAsObservable())
			.Switch()
			.Localize(stage =>
			{
				var nextStageDefinition = stage.Definition switch
				{
					InfectTribeDisasterStageDefinition definition => definition.Next,
					_ => throw new ArgumentOutOfRangeException()
				};

				return nextStageDefinition == null
					? () => string.Empty
					: () => InfectTribeStageTimingDescriptionLocaKey.Format(
						nextStageDefinition.RatioToInfect.ToString("0%"));
			});

		/// <summary>
		/// Narrows all disaster stage changes to those whose definition is of the Plague type.
		/// </summary>
		private IObservable<IDisasterStage> OnDisasterStageChanged =>
			_disasterService
				.OnDisasterStageChangedAsObservable()
				.Where(stage => stage.Definition.Type == DisasterType.Plague);
	}
}
