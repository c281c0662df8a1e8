/*
 * Turns the flood disaster's stage, water and death data into strings and class flags for the
 * flood panel. Every stage-driven value starts from OnDisasterStageChanged, which keeps only flood
 * stages. The timing values also follow changes within the current stage. Tooltip texts are
 * exposed as functions, so they are assembled when called. ToggleStayOutOfWater is the only
 * action, flipping the stay-out-of-water state through its service and playing a sound.
 */
namespace RALVALOR.Game.UI.DisasterPanelController.Flood
{
	using System;
	using System.Text;
	using RALVALOR.Core.Audio.Fabric;
	using RALVALOR.Core.Localization;
	using RALVALOR.Core.Models.Agents;
	using RALVALOR.Core.Models.Death;
	using RALVALOR.Core.Models.Disasters;
	using RALVALOR.Core.Models.Disasters.Definitions;
	using RALVALOR.Core.Models.Disasters.Definitions.Flood.Stages;
	using RALVALOR.Core.Models.Perks.Definitions;
	using RALVALOR.Core.Models.StayOutOfWater;
	using RALVALOR.Core.Models.Water;
	using RALVALOR.Core.Util;
	using RALVALOR.Core.Util.UniRx;
	using UniRx;

	public class FloodDisasterViewModel
	{
		#region Localization Keys

		private static readonly LocaKey StayOutOfWaterDescriptionLocaKey
			= new(TableReferenceId.Disasters, "disasters.Flood.StayOutOfWater.description");

		private static readonly LocaKey WaterTentacleChanceTitleLocaKey
			= new(TableReferenceId.Disasters, "disasters.Flood.WaterTentacleChance.description");

		private static readonly LocaKey WaterTentacleChanceDescriptionLocaKey
			= new(TableReferenceId.Disasters, "disasters.Flood.WaterTentacleChance.chance");

		private static readonly LocaKey RaiseWaterLevelsLabelStageTimingLocaKey
			= new(TableReferenceId.Disasters, "disasters.Flood.stages.RaiseWaterLevels.StageTiming.label");

		private static readonly LocaKey LowerWaterLevelsLabelStageTimingLocaKey
			= new(TableReferenceId.Disasters, "disasters.Flood.stages.LowerWaterLevels.StageTiming.label");

		#endregion

		private readonly IDisasterService _disasterService;
		private readonly IAgentStatsService _agentStatsService;
		private readonly IAgentService _agentService;
		private readonly IStayOutOfWaterService _stayOutOfWaterService;
		private readonly IDeathService _deathService;

		public FloodDisasterViewModel(
			IDisasterService disasterService,
			IAgentStatsService agentStatsService,
			IAgentService agentService,
			IStayOutOfWaterService stayOutOfWaterService,
			IDeathService deathService)
		{
			_disasterService = disasterService;
			_agentStatsService = agentStatsService;
			_agentService = agentService;
			_stayOutOfWaterService = stayOutOfWaterService;
			_deathService = deathService;
		}

		public string Title => DisasterType.Flood.ToNameLocaKey().Localize();

		/// <summary>
		/// Switch drops the subscription to the previous stage whenever a new flood stage arrives,
		/// so only the current stage's changes update the label.
		/// </summary>
		public IObservable<string> StageTimingLabel => OnDisasterStageChanged
			.Select(stage => stage.OnChangedAsObservable())
			.Switch()
			.Localize(stage =>
			{
				// Only raise and lower water stages are handled; any other current definition
				// throws.
				IDisasterStageDefinition nextDefinition = stage.Definition switch
				{
					RaiseWaterLevelsFloodDisasterStageDefinition definition => definition.Next,
					LowerWaterLevelsFloodDisasterStageDefinition definition => definition.Next,
					_ => throw new ArgumentOutOfRangeException(),
				};

				// The label names the stage that comes next: a raising stage whose Next is a
				// lowering stage shows the lowering label. A next definition of any other type,
				// including null, yields an empty string.
				return nextDefinition switch
				{
					RaiseWaterLevelsFloodDisasterStageDefinition => RaiseWaterLevelsLabelStageTimingLocaKey.Localize(),
					LowerWaterLevelsFloodDisasterStageDefinition => LowerWaterLevelsLabelStageTimingLocaKey.Localize(),
					_ => string.Empty,
				};
			});

		/// <summary>
		/// Uses the same stage tracking as the label; the text is the current stage's remaining
		/// active time.
		/// </summary>
		public IObservable<string> StageTimingTime => OnDisasterStageChanged
			.Select(stage => stage.OnChangedAsObservable())
			.Switch()
			.Localize(stage => stage.ActiveTimeLeft.LocalizeTimespan());

		public IObservable<string> AgentsInWaterCurrent => _agentStatsService.AgentsInWaterChangedAsObservable()
			.Select(value => $"{value}");

		public IObservable<string> AgentsInWaterTotal => _agentService.OnAgentCountChangedAsObservable()
			.Select(value => $"{value}");

		public IObservable<string> Danger => OnDisasterStageChanged.Localize(stage =>
		{
			// Danger reflects the highest water level the current stage reaches, and it updates
			// only when the stage changes.
			var waterLevel = stage.Definition switch
			{
				RaiseWaterLevelsFloodDisasterStageDefinition definition => definition.HighestWaterLevel,
				LowerWaterLevelsFloodDisasterStageDefinition definition => definition.HighestWaterLevel,
				_ => throw new ArgumentOutOfRangeException(),
			};
			// The same level chooses both the color and the localized danger text.
			return waterLevel.ColorizeDanger(waterLevel.ToDangerLocaKey().Localize());
		});

		/// <summary>
		/// Each property read creates a new function. The perk name is shown in white on the first
		/// line, followed by its description.
		/// </summary>
		public Func<string> StayOutOfWaterDescription => () =>
		{
			var sb = new StringBuilder();
			sb.Append(_stayOutOfWaterService.PerkType.ToNameLocaKey().Localize().ToWhite());
			sb.AppendNewLine();
			sb.Append(StayOutOfWaterDescriptionLocaKey.Localize());
			return sb.ToString();
		};

		public IObservable<Func<string>> WaterTentacleChanceDescription => OnDisasterStageChanged.Localize(stage =>
			() =>
			{
				// The cast throws if a flood stage definition does not implement this interface.
				var raiseStage = (IWaterLevelChangingDisasterStageDefinition)stage.Definition;

				var waterLevel = raiseStage.HighestWaterLevel;
				// The probability is a fraction; the "0%" format multiplies it by 100, so 0.25 is
				// shown as "25%".
				var probability = _deathService.GetWaterProbability(waterLevel);

				var sb = new StringBuilder();
				sb.Append(WaterTentacleChanceTitleLocaKey.Localize().ToBaseDark());
				sb.AppendNewLine();
				sb.AppendNewLine();
				sb.Append(WaterTentacleChanceDescriptionLocaKey.Format(new
				{
					chance = probability.ToString("0%").ToRed(),
					interval = _deathService.WaterDeathCheckIntervalInTicks.LocalizeExact(),
				}));
				return sb.ToString();
			});

		/// <summary>
		/// The sound plays before toggling, with no check on the current status.
		/// </summary>
		public void ToggleStayOutOfWater()
		{
			FabricEventManager
				.PostEvent(FabricEventName.UiDefaultCursorUseItem, Fabric.EventAction.PlaySound);
			_stayOutOfWaterService.Toggle();
		}

		/// <summary>
		/// Only the status half of each emitted tuple is used. StartWith supplies the current
		/// status so the "active" class is right from the first binding; it is true only for
		/// StayOutOfWaterStatus.Active.
		/// </summary>
		public IObservable<Tuple<string, bool>> StayOutOfWaterActiveClass =>
			_stayOutOfWaterService.OnStayOutOfWaterStatusChangedAsObservable().Select(tuple => tuple.Item1)
				.StartWith(_stayOutOfWaterService.Status).Select(status =>
					Tuple.Create("active", status == StayOutOfWaterStatus.Active));

		/// <summary>
		/// Restricts the service's stage changes to flood stages, so no property here sees another
		/// disaster's stage.
		/// </summary>
		private IObservable<IDisasterStage> OnDisasterStageChanged => _disasterService
			.OnDisasterStageChangedAsObservable()
			.Where(stage => stage.Definition.Type == DisasterType.Flood);
	}
}
