/*
 * Supplies one starting choice option's display: its icon, a tooltip built from the option name
 * and its effect descriptions, endless drift and glow animations, and a click handler. Clicking
 * posts the option button sound event before running the action handed in by the window view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.StartingChoices.Options;
using RALVALOR.Core.Models.StartingChoices.Options.Effects;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.StartingChoice.Options
{
public class StartingChoiceOptionViewModel
{
    private readonly IStartingChoiceOptionDefinition _definition;
    private readonly Action _clickAction;
    /// <summary>
    /// Enumerated again each time the tooltip text is built.
    /// </summary>
    private readonly IEnumerable<IStartingChoiceEffectResult> _optionEffectResults;

    private const float MovementStrength = 15f;
    private const float MovementSpeed = .25f;

    private const float GlowScaleSpeed = 0.2f;
    private const float MinGlowScale = 0.8f;
    private const float MaxGlowScale = 0.95f;

    public StartingChoiceOptionViewModel(
        IStartingChoiceOptionDefinition definition,
        Action clickAction,
        IEnumerable<IStartingChoiceEffectResult> optionEffectResults)
    {
        _definition = definition;
        _clickAction = clickAction;
        _optionEffectResults = optionEffectResults;
    }

    public Sprite IconImage => _definition.Icon;

    /// <summary>
    /// The tooltip function yields the option name as an H1 heading, a blank line, then the effect
    /// descriptions.
    /// </summary>
    public IObservable<Func<string>> Effects =>
        Observable.Return(_definition.OptionId)
            .Localize(_ => () => _definition.ToNameLocaKey().Localize().ToH1()
                                 + "\n\n"
                                 + GetOptionEffectDescriptions());

    private string GetOptionEffectDescriptions()
    {
        // Effects are separated by blank lines, so "A" and "B" give "A\n\nB", and no effects give
        // an empty string.
        return string.Join("\n\n", _optionEffectResults.Select(effect => effect.Description));
    }

    /// <summary>
    /// Unscaled time keeps the drift moving even when the game's time scale is zero.
    /// </summary>
    public IObservable<Vector2> Translation =>
        AnimationObservables.MoveAroundRadius(
            () => Time.unscaledTime,
            MovementStrength,
            MovementSpeed);

    public IObservable<Vector2> GlowScale =>
        AnimationObservables.NonUniformScaleAnimationObservable(
            () => Time.unscaledTime,
            MinGlowScale,
            MaxGlowScale,
            GlowScaleSpeed);

    /// <summary>
    /// The sound is posted first, then the supplied action runs.
    /// </summary>
    public void Click()
    {
        FabricEventManager.PostEvent(FabricEventName.UiStartingChoiceWindowOptionButton);
        _clickAction();
    }
}
}
