/*
 * Builds an upgrade icon in code as a bare element named building-upgrade. Bind adds the upgrade's
 * class names and attaches a description tooltip that is built when shown. Initialize is empty
 * because the constructor already created the root.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Icons.BuildingUpgrades
{
  public class BuildingUpgradeIconView : View<BuildingUpgradeIconViewModel>
  {
    public BuildingUpgradeIconView()
    {
      TemplateRoot = new VisualElement {name = "building-upgrade"};
    }

    protected override void Initialize()
    {
    }

    public override IDisposable Bind(BuildingUpgradeIconViewModel viewModel)
    {
      TemplateRoot.AddToClassList(viewModel.ClassNames);
      TemplateRoot.BindTooltip(viewModel.Description);
      return this;
    }
  }
}
