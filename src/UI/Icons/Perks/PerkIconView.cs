/*
 * Builds a perk icon element in code with the perk class. Bind either hides the element for hidden
 * perks or adds the perk's own class and binds the changing tooltip.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Icons.Perks
{
  public class PerkIconView : View<IPerkIconViewModel>
  {
    public PerkIconView()
    {
      TemplateRoot = new VisualElement {name = "perk"};
      TemplateRoot.AddToClassList("perk");
    }
    
    public override IDisposable Bind(IPerkIconViewModel iconViewModel)
    {
      if (iconViewModel.IsHidden)
      {
        TemplateRoot.SetDisplay(false);
        // Nothing is bound in this branch, so the caller gets an empty disposable rather than the
        // view.
        return Disposable.Empty;
      }

      TemplateRoot.AddToClassList(iconViewModel.ClassName);
      TemplateRoot.BindTooltip(iconViewModel.Description).AddTo(this);
      return this;
    }
  }
}
