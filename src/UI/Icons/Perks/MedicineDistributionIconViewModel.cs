/*
 * Presents a medicine distribution as a perk icon. Each change notification yields a new tooltip
 * function, which joins the white name, the dark consumption duration localized without weeks, and
 * the emitted value's localized effect.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.Icons.Perks
{
  public class MedicineDistributionIconViewModel : IPerkIconViewModel
  {
    private readonly IMedicineDistribution _medicineDistribution;

    public MedicineDistributionIconViewModel(IMedicineDistribution medicineDistribution)
    {
      _medicineDistribution = medicineDistribution;
    }

    /// <summary>
    /// Name and Timing are read from the field when the function runs, while the effect comes from
    /// the emitted value m.
    /// </summary>
    public IObservable<Func<string>> Description =>
      from m in _medicineDistribution.OnChangedAsObservable()
      select (Func<string>) (() => $"{Name.ToWhite()} {Timing}\n\n{m.LocalizeEffect()}");

    public string Name => _medicineDistribution.Definition.Type.ToNameLocaKey().Localize();
    public string ClassName => _medicineDistribution.Definition.Type.ToPerkUssClassName();
    /// <summary>
    /// Constant false, so PerkIconView never takes its hide branch for this model.
    /// </summary>
    public bool IsHidden => false;

    private string Timing =>
      $"({_medicineDistribution.ConsumptionLastsInTicks.LocalizeTimespan(TimespanLocalizationMode.FullNoWeeks)})".ToBaseDark();
  }
}
