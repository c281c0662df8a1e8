/*
 * Shared localized labels and helpers for UI text. Each LocaKey is built once as a static field,
 * while each label property localizes on every read, so it follows the current language.
 */
using System;
using JetBrains.Annotations;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Growth;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI
{
	public static class UIExtensions
	{
		/// <summary>
		/// These properties read keys declared further down. That is fine, because a property body
		/// runs only when read, after all static fields are set.
		/// </summary>
		public static string TooltipsFromLabel => TooltipsFromLocaKey.Localize().ToBaseLight();
		public static string TooltipsEffectsLabel => TooltipsEffectsLocaKey.Localize().ToBaseLight();
		public static string TooltipsChangesLabel => ChangesEffectsLocaKey.Localize();
		
		private static readonly LocaKey FearLocaKey = TribeAttributeType.Fear.ToNameLocaKey();
		public static string FearLabel => FearLocaKey.Localize();
		private static readonly LocaKey FearBaseLocaKey = new(TableReferenceId.CharacterSheet, "Fear.base");
		public static string FearBaseLabel => FearBaseLocaKey.Localize();
		private static readonly LocaKey FearDescriptionLocaKey = TribeAttributeType.Fear.ToDescriptionLocaKey();
		public static string FearDescriptionLabel => FearDescriptionLocaKey.Localize().ToBaseDark();
		private static readonly LocaKey AgentFearDescriptionLocaKey = AgentAttributeType.FearfulAgent.ToDescriptionLocaKey();
		public static string AgentFearDescriptionLabel => AgentFearDescriptionLocaKey.Localize().ToBaseDark();
		
		private static readonly LocaKey DiscontentLocaKey = TribeAttributeType.Discontent.ToNameLocaKey();
		public static string DiscontentLabel => DiscontentLocaKey.Localize();
		private static readonly LocaKey DiscontentDescriptionLocaKey = TribeAttributeType.Discontent.ToDescriptionLocaKey();
		public static string DiscontentDescriptionLabel => DiscontentDescriptionLocaKey.Localize().ToBaseDark();
		private static readonly LocaKey AgentDiscontentDescriptionLocaKey = AgentAttributeType.DiscontentedAgent.ToDescriptionLocaKey();
		public static string AgentDiscontentDescriptionLabel => AgentDiscontentDescriptionLocaKey.Localize().ToBaseDark();
		
		private static readonly LocaKey ToleranceLocaKey = TribeAttributeType.Tolerance.ToNameLocaKey();
		public static string ToleranceLabel => ToleranceLocaKey.Localize();
		private static readonly LocaKey ToleranceDescriptionLocaKey = TribeAttributeType.Tolerance.ToDescriptionLocaKey();
		public static string ToleranceDescriptionLabel => ToleranceDescriptionLocaKey.Localize().ToBaseDark();

		private static readonly LocaKey StabilityLocaKey = TribeAttributeType.Stability.ToNameLocaKey();
		public static string StabilityLabel => StabilityLocaKey.Localize();
		private static readonly LocaKey StabilityDescriptionLocaKey = TribeAttributeType.Stability.ToDescriptionLocaKey();
		public static string StabilityDescriptionLabel => StabilityDescriptionLocaKey.Localize().ToBaseDark();

		private static readonly LocaKey AgentLossDescriptionLocaKey = new(TableReferenceId.CharacterSheet, "agentLoss.description");
		/// <summary>
		/// The value placeholder gets 0.1 formatted with "P0", a whole-number percentage in the
		/// current culture.
		/// </summary>
		public static string AgentLossDescriptionLabel => AgentLossDescriptionLocaKey.Format(new { value = 0.1f.ToString("P0") });
		
		private static readonly LocaKey RiotLocaKey = TribeAttributeType.Riot.ToNameLocaKey();
		public static string RiotLabel => RiotLocaKey.Localize();
		private static readonly LocaKey RiotLoreLocaKey = TribeAttributeType.Riot.ToLoreLocaKey();
		public static string RiotLoreLabel => RiotLoreLocaKey.Localize();
		private static readonly LocaKey RiotDescriptionLocaKey = new(TableReferenceId.CharacterSheet, "Riot.description");
		public static string RiotDescription => RiotDescriptionLocaKey.Localize();
		private static readonly LocaKey RiotCauseLocaKey = new(TableReferenceId.CharacterSheet, "Riot.cause");
		public static string RiotCause => RiotCauseLocaKey.Localize();
		
		private static readonly LocaKey PanicLocaKey = TribeAttributeType.Panic.ToNameLocaKey();
		public static string PanicLabel => PanicLocaKey.Localize();
		private static readonly LocaKey PanicLoreLocaKey = TribeAttributeType.Panic.ToLoreLocaKey();
		public static string PanicLoreLabel => PanicLoreLocaKey.Localize();
		private static readonly LocaKey PanicDescriptionLocaKey = new(TableReferenceId.CharacterSheet, "Panic.description");
		public static string PanicDescription => PanicDescriptionLocaKey.Localize();
		private static readonly LocaKey PanicCauseLocaKey = new(TableReferenceId.CharacterSheet, "Panic.cause");
		public static string PanicCause => PanicCauseLocaKey.Localize();

		private static readonly LocaKey CaravanLocaKey = new(TableReferenceId.CharacterSheet, "caravan");
		public static string Caravan => CaravanLocaKey.Localize();

		[UsedImplicitly]
		private static readonly LocaKey TooltipsFromLocaKey = new(TableReferenceId.Tooltips, "tooltips.From");
		[UsedImplicitly]
		private static readonly LocaKey TooltipsEffectsLocaKey = new(TableReferenceId.Tooltips, "tooltips.Effects");
		[UsedImplicitly]
		private static readonly LocaKey ChangesEffectsLocaKey = new(TableReferenceId.Tooltips, "tooltips.Changes");

		private static readonly LocaKey PopulationNameLocaKey = TribeAttributeType.Population.ToNameLocaKey();
		private static readonly LocaKey PopulationDescriptionLocaKey = TribeAttributeType.Population.ToDescriptionLocaKey();
		
		public static IObservable<Func<string>> GetTribePopulationDescription(this ITribeGrowth tribeGrowth)
		{
			// Each growth change yields a function rather than a string, so the text is built and
			// localized only when the function is called. The text is the name styled white, a
			// newline, the description, a blank line, and then the growth's unlimited-capacity
			// modifications.
			return tribeGrowth.OnChangedAObservable().Localize(growth => () => PopulationNameLocaKey.Localize().ToWhite() + "\n" +
					PopulationDescriptionLocaKey.Localize() + "\n\n" +
					growth.UnlimitedCapacityModifications.Localize());
		}

		/// <summary>
		/// Maps a value from -3 to 3 to a style class name. For example, -2 gives "scale-minus-2"
		/// and 0 gives "scale-zero", while 4 throws ArgumentOutOfRangeException.
		/// </summary>
		public static string ToScaleClassName(this int value)
		{
			return value switch
			{
				-3 => "scale-minus-3",
				-2 => "scale-minus-2",
				-1 => "scale-minus-1",
				0 => "scale-zero",
				1 => "scale-plus-1",
				2 => "scale-plus-2",
				3 => "scale-plus-3",
				_ => throw new ArgumentOutOfRangeException(nameof(value), value, null),
			};
		}
	}
}
