/*
 * Builds the influence tooltip text. Description combines the change streams of the influence gain
 * model and of the stored Influence amount, then maps them through Localize to a function that
 * builds the text. The text holds the name and description, the current amount with its daily
 * increase, the base increment, the time-since-last-riot offset and the modifications. Each value
 * is read from the models when the text is built.
 */
using System;
using UniRx;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tribe.InfluenceGain;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;

namespace RALVALOR.Game.UI.MainUi.InfluenceGain
{
	public class InfluenceGainViewModel
	{
		private static readonly LocaKey CurrentlyAtLocaKey     = new LocaKey(TableReferenceId.TextUi, "influenceGain.CurrentlyAtLabel");
		private static readonly LocaKey BaseIncrementLocaKey   = new LocaKey(TableReferenceId.TextUi, "influenceGain.BaseIncrementLabel");
		private static readonly LocaKey TimeSinceLastRiotLocaKey   = new LocaKey(TableReferenceId.TextUi, "influenceGain.TimeSinceLastRiotLabel");
		private static readonly LocaKey DayLocaKey             = new LocaKey(TableReferenceId.TextUi, "influenceGain.DayLabel");

		private readonly IInfluenceGain  _influenceGain;
		private readonly IResourceStorage _resourceStorage;

		/// <summary>
		/// These labels are resolved again on every read instead of being cached.
		/// </summary>
		private string             CurrentlyAt   => CurrentlyAtLocaKey.Localize();
		private string             BaseIncrement => BaseIncrementLocaKey.Localize();
		private string             TimeSinceLastRiot => TimeSinceLastRiotLocaKey.Localize();

		public InfluenceGainViewModel(IInfluenceGain influenceGain, IResourceStorage resourceStorage)
		{
			_influenceGain  = influenceGain;
			_resourceStorage = resourceStorage;
		}

		public IObservable<Func<string>> Description => _influenceGain.OnChangedAsObservable()
		                                                              .CombineLatest(_resourceStorage.OnChangedAsObservable(ResourceType.Influence), (_, _) => Unit.Default)
		                                                              .Localize(_ => () => $"{ResourceType.Influence.ToNameLocaKey().Localize().ToWhite()}\n" +
		                                                                                    $"{ResourceType.Influence.ToDescriptionLocaKey().Localize().ToWhite()}\n" +
		                                                                                    $"{CurrentlyAt}: <color=yellow>{_resourceStorage.Amount(ResourceType.Influence)}</color> ({_influenceGain.Increase.Colorize("0.00")} / {DayLocaKey.Localize()})\n" +
		                                                                                    $"{BaseIncrement}: {_influenceGain.BaseIncrease.Colorize("0")}\n" +
		                                                                                    $"{TimeSinceLastRiot}: {_influenceGain.TimeSinceLastRiotIncreaseOffset.Colorize("0.00")}\n\n" +
		                                                                                    _influenceGain.Modifications.Localize());
	}
}
