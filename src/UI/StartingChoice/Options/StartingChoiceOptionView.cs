/*
 * Binds one starting choice button: the button drifts with the translation stream, the icon shows
 * the option sprite and an effects tooltip, clicks go to the view model, and the glow scales with
 * its own animation stream.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.StartingChoice.Options
{
public class StartingChoiceOptionView : View<StartingChoiceOptionViewModel>
{
    private Button _button;
    private VisualElement _icon;
    private VisualElement _glow;

    protected override void Initialize()
    {
        // The template root itself is the button; the icon and glow are children found by name.
        _button = TemplateRoot as Button;
        _glow = TemplateRoot.Q<VisualElement>("icon-glow");
        _icon = TemplateRoot.Q<VisualElement>("perk-icon");
    }

    public override IDisposable Bind(StartingChoiceOptionViewModel viewModel)
    {
        _button.BindTranslationPixel(viewModel.Translation)
            .AddTo(this);

        _icon.SetBackgroundImage(viewModel.IconImage);

        _icon.BindTooltip(viewModel.Effects)
            .AddTo(this);

        _button.Bind(viewModel.Click)
            .AddTo(this);

        _glow.BindScale(viewModel.GlowScale)
            .AddTo(this);

        return this;
    }
}
}
