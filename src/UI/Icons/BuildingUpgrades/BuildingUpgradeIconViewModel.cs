/*
 * Describes one building upgrade for its icon: a fixed base class plus a class derived from the
 * upgrade type in kebab case.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Util;

namespace RALVALOR.Game.UI.Icons.BuildingUpgrades
{
  public class BuildingUpgradeIconViewModel
  {
    private readonly IBuildingUpgrade _upgrade;

    public BuildingUpgradeIconViewModel(IBuildingUpgrade upgrade)
    {
      _upgrade = upgrade;
    }

    public IEnumerable<string> ClassNames =>
      new[] {"building-upgrade", $"upgrade-icon-{_upgrade.Definition.Type.ToKebabCase()}"};

    /// <summary>
    /// A function rather than a string, so TimesUnlocked is read when the tooltip text is built,
    /// not when the view binds. The white type name and the effect are separated by a line break.
    /// </summary>
    public Func<string> Description =>
      () =>
        $"{_upgrade.Definition.Type.ToNameLocaKey().Localize().ToWhite()}\n{_upgrade.Definition.LocalizeEffect(_upgrade.TimesUnlocked)}";
  }
}
