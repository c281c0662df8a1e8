/*
 * Presents one perk as an icon with a type-based class name and an all-caps name; it is hidden
 * when the definition is an IHiddenPerk. Each change of the perk yields a tooltip function with
 * the white name, a count for grouped perks, an optional dark timing, and the emitted perk's
 * effect.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Perks;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.Icons.Perks
{
  public class PerkIconViewModel : IPerkIconViewModel
  {
    private readonly IPerk _perk;

    public PerkIconViewModel(IPerk perk)
    {
      _perk = perk;
    }

    public IObservable<Func<string>> Description =>
      from perk in _perk.OnChangedAsObservable()
      select (Func<string>) (() => $"{NameWithCount.ToWhite()}{Timing}\n\n{perk.LocalizeEffect()}");

    /// <summary>
    /// For example, a grouped perk with Count 3 reads "Name (3)", while other perks get just the
    /// name.
    /// </summary>
    private string NameWithCount => _perk.Definition.Type.ToNameLocaKey().Localize() +
                                    (_perk is IGroupedPerk groupedPerk ? $" ({groupedPerk.Count})" : string.Empty);

    public string Name => _perk.Definition.Type.ToNameLocaKey().Localize().ToAllcaps();
    public string ClassName => _perk.Definition.Type.ToUssClassName();

    /// <summary>
    /// The leading space is added through WrapIfNotEmpty, which keeps the timing apart from the
    /// name.
    /// </summary>
    private string Timing => _perk.LocalizePerkTiming()
      .WrapIfNotEmpty(value => $" {value}")
      .ToBaseDark();


    public bool IsHidden => _perk.Definition is IHiddenPerk;
  }
}
