/*
 * Drives the starting choice window: a localized title, one option view model per option the
 * service offers, and three looping animations driven by unscaled time. Each option's click goes
 * through OnOptionChosen, which posts the window sound event and then passes the chosen option id
 * to the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.StartingChoices;
using RALVALOR.Game.UI.StartingChoice.Options;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.StartingChoice
{
public class StartingChoiceWindowViewModel
{
    private static readonly LocaKey TitleLabelLocaKey = new LocaKey(TableReferenceId.Table, "startingChoiceWindow.title");

    private const float MinGlowOpacity = 0.85f;
    private const float MaxGlowOpacity = 1f;
    private const float GlowOpacitySpeed = 0.1f;

    private const float MinBackgroundScale = 1f;
    private const float MaxBackgroundScale = 1.1f;
    private const float BackgroundScaleSpeed = 0.05f;

    private const float MinMovingCloudsScale = 1f;
    private const float MaxMovingCloudsScale = 1.2f;
    private const float MovingCloudsScaleSpeed = 0.03f;

    private readonly IStartingChoiceService _startingChoiceService;

    /// <summary>
    /// Static, and localized again on each access.
    /// </summary>
    public static string TitleText =>
        TitleLabelLocaKey.Localize();

    /// <summary>
    /// Lazy and unbuffered: each enumeration creates new view models and asks the service for each
    /// option's effects again.
    /// </summary>
    public IEnumerable<StartingChoiceOptionViewModel> Options =>
        _startingChoiceService.Options
            .Select(definition => new StartingChoiceOptionViewModel(
                definition,
                () => OnOptionChosen(definition.OptionId),
                _startingChoiceService.GetEffects(definition.OptionId)));

    public StartingChoiceWindowViewModel(IStartingChoiceService startingChoiceService)
    {
        _startingChoiceService = startingChoiceService;
    }


    /// <summary>
    /// Emits every frame: PingPong(t × 0.1, 0.15) + 0.85 gives 0.85 at t = 0, 1.0 at t = 1.5 and
    /// 0.85 again at t = 3, a three-second cycle.
    /// </summary>
    public IObservable<float> GlowOpacity =>
        Observable.EveryUpdate()
            .Select(_ =>
            {
                return
                    Mathf.PingPong(Time.unscaledTime * GlowOpacitySpeed, MaxGlowOpacity - MinGlowOpacity)
                    + MinGlowOpacity;
            });

    public IObservable<Vector2> BackgroundScale =>
        AnimationObservables.UniformScaleAnimationObservable(
            () => Time.unscaledTime,
            MinBackgroundScale,
            MaxBackgroundScale,
            BackgroundScaleSpeed);

    public IObservable<Vector2> MovingCloudsScale =>
        AnimationObservables.UniformScaleAnimationObservable(
            () => Time.unscaledTime,
            MinMovingCloudsScale,
            MaxMovingCloudsScale,
            MovingCloudsScaleSpeed);
    
    /// <summary>
    /// The sound is posted before the service is told, so it plays ahead of whatever the selection
    /// triggers.
    /// </summary>
    private void OnOptionChosen(string optionId)
    {
        FabricEventManager.PostEvent(FabricEventName.UiStartingChoiceWindow);
        _startingChoiceService.SelectOption(optionId);
    }
}
}
