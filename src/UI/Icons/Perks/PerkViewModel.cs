/*
 * Gives a perk's plain localized name and a tooltip stream. Each change, synchronized with the
 * game tick, maps to a function that builds the name, timing and effect from the emitted perk.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Perks;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.Icons.Perks
{
  public class PerkViewModel
  {
    private readonly IPerk _perk;

    public PerkViewModel(IPerk perk)
    {
      _perk = perk;
    }

    public string Name => _perk.Definition.Type.ToNameLocaKey().Localize();

    public IObservable<Func<string>> Description =>
      _perk.OnChangedAsObservable()
        .SynchronizeWithTick()
        .Select(perk => (Func<string>) (() => $"{perk.Definition.Type.ToNameLocaKey().Localize()} {perk.LocalizePerkTiming()}\n\n{perk.LocalizeEffect()}"));
  }
}
