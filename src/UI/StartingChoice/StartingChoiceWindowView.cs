/*
 * Binds the starting choice window. It sets the localized title and pairs option view models with
 * the button children of the options container by position, hiding unused buttons. Background,
 * glow and cloud elements follow animation streams from the view model. The element names come
 * from the Q attributes on the fields; this class does no lookups of its own.
 */
using System;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.StartingChoices;
using RALVALOR.Game.UI.StartingChoice.Options;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.StartingChoice
{
public class StartingChoiceWindowView : View<StartingChoiceWindowViewModel>
{
    [Q("title")]
    private Label _title;

    [Q("options")]
    private VisualElement _options;

    [Q("background-container")]
    private VisualElement _backgroundContainer;

    [Q("background-glow")]
    private VisualElement _backgroundGlow;

    [Q("moving-cloud-left")]
    private VisualElement _movingCloudLeft;

    [Q("moving-cloud-right")]
    private VisualElement _movingCloudRight;

    [Q("moving-cloud-bottom")]
    private VisualElement _movingCloudBottom;


    public override IDisposable Bind(StartingChoiceWindowViewModel viewModel)
    {
        _title.text = StartingChoiceWindowViewModel.TitleText;

        BindOptions(viewModel);

        _backgroundContainer.BindScale(viewModel.BackgroundScale)
            .AddTo(this);

        _backgroundGlow.BindOpacity(viewModel.GlowOpacity)
            .AddTo(this);

        // The three clouds read the same property, but each access yields its own observable, so
        // each element gets its own subscription.
        _movingCloudLeft.BindScale(viewModel.MovingCloudsScale)
            .AddTo(this);

        _movingCloudRight.BindScale(viewModel.MovingCloudsScale)
            .AddTo(this);

        _movingCloudBottom.BindScale(viewModel.MovingCloudsScale)
            .AddTo(this);

        return this;
    }

    private void BindOptions(StartingChoiceWindowViewModel viewModel)
    {
        // Materialized once, because Options builds new view models on every enumeration.
        var optionViewModels = viewModel.Options.ToArray();

        // Direct Button children of the options container, in layout order.
        var optionElements = _options.Query().Children<Button>().ToList();
        // There must be at least as many buttons as options, or the indexer goes out of range.
        for (int i = 0; i < optionViewModels.Length; i++)
        {
            var element = optionElements[i];
            var optionViewModel = optionViewModels[i];
            element.As<StartingChoiceOptionView>()
                .Bind(optionViewModel)
                .AddTo(this);
        }

        // Leftover buttons are hidden: with 2 options and 3 buttons, only the third is set to
        // display none.
        for (int i = optionViewModels.Length; i < optionElements.Count; i++)
        {
            optionElements[i].style.display = DisplayStyle.None;
        }
    }
}
}
