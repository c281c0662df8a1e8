/*
 * Shows a perk as a single label that is also the template root. Bind sets the label text to the
 * perk name and attaches a tooltip whose text follows the perk's changes.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Icons.Perks
{
  public class PerkView : View<PerkViewModel>
  {
    private readonly Label _label;

    public PerkView()
    {
      _label = new Label();
      _label.AddToClassList("perk");
      TemplateRoot = _label;
    }

    protected override void Initialize()
    {
    }

    public override IDisposable Bind(PerkViewModel viewModel)
    {
      _label.text = viewModel.Name;
      _label.BindTooltip(viewModel.Description).AddTo(this);

      return this;
    }
  }
}
