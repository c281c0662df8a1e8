/*
 * Renders one event option as a button whose template root is the button itself.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.EventWindow
{
  public class EventWindowOptionView : View<EventWindowOptionViewModel>
  {
    private Button _button;

    protected override void Initialize()
    {
      // The as cast yields null if the template root is not a Button, and Bind would then throw on
      // its first use.
      _button = TemplateRoot as Button;
    }

    public override IDisposable Bind(EventWindowOptionViewModel viewModel)
    {
      // Adds the option's class name, then wires the caption, the choose action, the hover action
      // and the effects tooltip, each tied to this view.
      _button.AddToClassList(viewModel.OptionClassName);
      _button.Bind(viewModel.Caption).AddTo(this);
      _button.Bind(viewModel.Choose).AddTo(this);
      _button.BindHover(viewModel.ChooseHover).AddTo(this);

      _button.BindTooltip(viewModel.Effects, false).AddTo(this);

      return this;
    }
  }
}
