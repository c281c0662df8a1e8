/*
 * Feeds the cataclysm disaster panel by turning district activity and agent counts into observable
 * texts, class toggles and tooltips, and by handling district button clicks. Each observable reads
 * Monument.Value when its property or method is called. Clicks toggle the active district through
 * IDistrictActivity. Tooltips are built lazily in one shared StringBuilder.
 */
using System;
using System.Text;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.DisasterPanelController.Cataclysm
{
	public class CataclysmDisasterViewModel
	{
		private static readonly LocaKey DistrictChangeCooldownTooltip = new LocaKey(TableReferenceId.Disasters, "disaster.Cataclysm.district-change-cooldown-label-tooltip");
		private static readonly LocaKey InsaneMemberCounterTooltip = new LocaKey(TableReferenceId.Disasters, "disaster.Cataclysm.insane-members-counter-tooltip");
		private static readonly LocaKey BaseDistrictTooltip = new LocaKey(TableReferenceId.Disasters, "disaster.Cataclysm.base-district-tooltip");
		private static readonly LocaKey DistrictFullTooltip = new LocaKey(TableReferenceId.Disasters, "disaster.Cataclysm.district-full-tooltip");
		private static readonly LocaKey ToggleDistrictTooltip = new LocaKey(TableReferenceId.Disasters, "disaster.Cataclysm.toggle-district-tooltip");
		private readonly IMonumentService _monumentService;
		private readonly IAgentService _agentService;
		private readonly IAgentStatsService _agentStatsService;
		/// <summary>
		/// Shared by every tooltip built here; BuildDistrictButtonTooltip clears it first, so each
		/// call returns only its own text.
		/// </summary>
		private readonly StringBuilder _stringBuilder = new StringBuilder();

		public CataclysmDisasterViewModel(IMonumentService monumentService, IAgentService agentService, IAgentStatsService agentStatsService)
		{
			_monumentService = monumentService;
			_agentService = agentService;
			_agentStatsService = agentStatsService;
		}

		public string Title => DisasterType.Cataclysm.ToNameLocaKey().Localize();

		/// <summary>
		/// Maps each cooldown change, given in ticks, to a localized timespan text.
		/// </summary>
		public IObservable<string> DistrictChangeCooldown => _monumentService.Monument.Value.DistrictActivity.OnCooldownChangedAsObservable().Localize(cooldownInTicks => cooldownInTicks.LocalizeTimespan());
		/// <summary>
		/// Emits the pair the view uses to toggle the "active" class: a cooldown of 12 ticks gives
		/// ("active", true), and 0 gives ("active", false).
		/// </summary>
		public IObservable<Tuple<string, bool>> DistrictChangeCooldownActiveClassName => _monumentService.Monument.Value.DistrictActivity.OnCooldownChangedAsObservable().Select(cooldownInTicks => cooldownInTicks > 0).Select(active => Tuple.Create("active", active));
		public Func<string> DistrictChangeCooldownTooltipText => () => DistrictChangeCooldownTooltip.Localize();

		/// <summary>
		/// StartWith pushes the current insane count first, so the counter has a value as soon as
		/// it is subscribed.
		/// </summary>
		public IObservable<string> InsaneMemberCount => _agentStatsService.OnInsaneAgentsCountChangedAsObservable().StartWith(_agentStatsService.InsaneAgentsCount).Select(insaneCount => $"{insaneCount}");
		public IObservable<string> TotalMemberCount => _agentService.OnAgentCountChangedAsObservable().Select(memberCount => $"{memberCount}");
		public Func<string> InsaneMemberCounterTooltipText => () => InsaneMemberCounterTooltip.Localize();

		public string GetDistrictTypeResourceIconClassName(MonumentDistrictType districtType) => districtType.ToResourceType().ToIconClass();

		/// <summary>
		/// Toggles a district: clicking the active district unsets it, and clicking any other
		/// district makes it active. Nothing happens while CanChangeActiveDistrict is false.
		/// </summary>
		public void OnDistrictButtonClicked(MonumentDistrictType districtType)
		{
			IDistrictActivity districtActivity = _monumentService.Monument.Value.DistrictActivity;

			if (!districtActivity.CanChangeActiveDistrict)
			{
				return;
			}

			if (districtActivity.ActiveDistrict.IsPresent && districtActivity.ActiveDistrict.Value == districtType)
			{
				districtActivity.UnsetActiveDistrict();
				return;
			}

			districtActivity.SetActiveDistrict(districtType, false);
		}

		/// <summary>
		/// Re-reads CanChangeActiveDistrict on every cooldown change; the emitted tick value itself
		/// is ignored.
		/// </summary>
		public IObservable<bool> DistrictButtonActiveObservable => _monumentService.Monument.Value.DistrictActivity.OnCooldownChangedAsObservable().Select(_ => _monumentService.Monument.Value.DistrictActivity.CanChangeActiveDistrict);

		/// <summary>
		/// For one district type, emits ("isActiveDistrict", true) when that type is active, and
		/// false when another type or none is active.
		/// </summary>
		public IObservable<Tuple<string, bool>> ActiveDistrictClassName(MonumentDistrictType districtType)
		{
			return _monumentService.Monument.Value.DistrictActivity.OnActiveDistrictChangedAsObservable()
				.Select(currentActiveDistrict => currentActiveDistrict.IsPresent && currentActiveDistrict.Value == districtType)
				.Select(isCurrentActive => Tuple.Create("isActiveDistrict", isCurrentActive));
		}

		/// <summary>
		/// The district is looked up once here. A new tooltip factory is emitted when progress or
		/// the active district changes, and the text is built only when that factory is called.
		/// </summary>
		public IObservable<Func<string>> DistrictButtonTooltip(MonumentDistrictType districtType)
		{
			IMonumentDistrict district = _monumentService.Monument.Value.Districts.Get(districtType);

			return Observable.Merge(
				district.OnProgressChangedAsObservable().AsUnitObservable(),
				_monumentService.Monument.Value.DistrictActivity.OnActiveDistrictChangedAsObservable().AsUnitObservable()
			).Select(_ => { return new Func<string>(() => BuildDistrictButtonTooltip(district)); });
		}

		private string BuildDistrictButtonTooltip(IMonumentDistrict district)
		{
			_stringBuilder.Clear();

			_stringBuilder.AppendLine(BaseDistrictTooltip.Format(new { district = district.DistrictType.ToNameLocaKey().Localize() }));

			// The toggle hint is added unless this district is the monument's active one; no
			// active district counts as not active.
			if (_monumentService.Monument.Value.ActiveMonumentDistrict.IsEmpty || _monumentService.Monument.Value.ActiveMonumentDistrict.Value.DistrictType != district.DistrictType)
			{
				_stringBuilder.AppendNewLineIfNotEmpty();
				_stringBuilder.AppendLine(ToggleDistrictTooltip.Format(new { resource = district.ResourceType.Localize() }));
			}

			// Progress of 1 or more adds the full notice; for example, 0.99 leaves it out and 1.0
			// adds it.
			if (district.Progress >= 1)
			{
				_stringBuilder.AppendNewLineIfNotEmpty();
				_stringBuilder.AppendLine(DistrictFullTooltip.Localize());
			}

			return _stringBuilder.ToString();
		}
	}
}
