/*
 * Builds a container in code that holds a perk icon element and a name label. Bind attaches the
 * changing tooltip to the whole container, gives the inner icon the perk class, and sets the label
 * to the view model's name. Unlike PerkIconView, it does not check IsHidden.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Icons.Perks
{
  public class PerkIconWithNameView : View<IPerkIconViewModel>
  {
    private readonly Label _name;
    private readonly VisualElement _perk;

    public PerkIconWithNameView()
    {
      TemplateRoot = new VisualElement {name = "perk-with-name"};
      TemplateRoot.AddToClassList("perk-with-name");

      _perk = new VisualElement {name = "perk"};
      _perk.AddToClassList("perk");
      TemplateRoot.Add(_perk);

      _name = new Label {name = "perk-name"};
      _name.AddToClassList("perk-name");
      TemplateRoot.Add(_name);
    }

    public override IDisposable Bind(IPerkIconViewModel iconViewModel)
    {
      TemplateRoot.BindTooltip(iconViewModel.Description).AddTo(this);
      _perk.AddToClassList(iconViewModel.ClassName);
      _name.text = iconViewModel.Name;
      return this;
    }
  }
}
