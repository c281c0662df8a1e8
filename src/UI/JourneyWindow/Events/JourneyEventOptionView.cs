/*
 * Presents one choice of a journey event as a button and derives its caption, style classes,
 * tooltip and click behaviour from the option, its event and the journey. The view creates the
 * button once, and Bind wires it to the view model, whose observables re-evaluate on each change
 * of the event. A click is forwarded to the journey's ChooseEventOption unless the event is
 * already decided or the option is unavailable. Hovering only posts a sound for available options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Journeys.Events.Options;
using RALVALOR.Core.Models.Journeys.Events.Options.Conditions;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Events
{
    public class JourneyEventOptionView : View<JourneyEventOptionViewModel>
    {
        private readonly Button _button;

        public JourneyEventOptionView()
        {
            _button = new Button {name = "option"};
            _button.AddToClassList("option");

            // The button serves directly as the template root, so every binding below targets it.
            TemplateRoot = _button;
        }

        public override IDisposable Bind(JourneyEventOptionViewModel viewModel)
        {
            // Caption and special class are read once at bind time; only the chosen class, tooltip
            // text and handlers follow later changes.
            _button.text = viewModel.Caption;

            _button.BindTooltip(viewModel.Description, false).AddTo(this);

            // SpecialClassName is empty for an ordinary available option, and this class is not
            // refreshed if availability changes later.
            _button.AddToClassList(viewModel.SpecialClassName);

            _button.BindClass(viewModel.HasBeenChosenClassName).AddTo(this);

            _button.Bind(viewModel.Choose).AddTo(this);
            _button.BindHover(viewModel.ChooseHover).AddTo(this);

            return this;
        }
    }

    public class JourneyEventOptionViewModel
    {
        private static readonly LocaKey EffectsProbabilityPreviewLocaKey =
            new LocaKey(TableReferenceId.Content, "effects.ProbabilityPreview");

        private static readonly LocaKey EffectsProbabilityPreviewNothingLocaKey =
            new LocaKey(TableReferenceId.Content, "effects.ProbabilityPreview.nothing");

        private readonly IJourney _journey;
        private readonly IJourneyEvent _event;
        private readonly IJourneyEventOption _option;

        public JourneyEventOptionViewModel(IJourney journey, IJourneyEvent evt, IJourneyEventOption option)
        {
            _journey = journey;
            _event = evt;
            _option = option;
        }

        /// <summary>
        /// Rebuilt on each read; a need-related condition appends its emoticon after the localized
        /// caption.
        /// </summary>
        public string Caption => BuildCaption();

        private string BuildCaption()
        {
            var builder = new StringBuilder();
            builder.Append(_event.Id.ToOptionCaptionLocaKey(_option.Definition).Format(_event.Context));

            if (_option.Definition.Condition.IsNeedRelated())
            {
                builder.Append(_option.Definition.Condition.ToNeedEmoticon());
            }

            return builder.ToString();
        }

        /// <summary>
        /// Blue takes precedence, so a blue option gets "blue" even when unavailable; otherwise
        /// unavailable options get "grayed-out" and available ones no class.
        /// </summary>
        public string SpecialClassName
        {
            get
            {
                if (_option.IsBlue) return "blue";

                return _option.IsAvailable ? string.Empty : "grayed-out";
            }
        }

        /// <summary>
        /// Emits on each event change whether this exact option is the chosen one, so only the
        /// picked button gets "was-chosen".
        /// </summary>
        public IObservable<Tuple<string, bool>> HasBeenChosenClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("was-chosen", _event.WasChosen && _event.ChosenOption == _option));

        /// <summary>
        /// Each event change yields a fresh text builder; once any option is chosen, the tooltip
        /// text is empty for every option of the event.
        /// </summary>
        public IObservable<Func<string>> Description =>
            _event.OnChangedAsObservable()
                .Select(_ => new Func<string>(() =>
                {
                    if (_event.WasChosen)
                    {
                        return string.Empty;
                    }

                    var builder = new StringBuilder();

                    // Costs come first, one per line, then the effect preview.
                    foreach (var costResult in _option.Costs)
                    {
                        builder.AppendNewLineIfNotEmpty();
                        builder.Append(costResult.Description);
                    }

                    var effectResults = _option.GetEffectsWithProbability(_event);

                    // A single outcome needs no probability heading; with several, each block gets
                    // one, so probabilities 0.7 and 0.3 format through "0%" as 70% and 30%.
                    if (effectResults.Count == 1)
                    {
                        builder.AppendNewLineIfNotEmpty();
                        builder.Append(FormatEffectResults(effectResults.First().Item2));
                    }
                    else
                    {
                        foreach (var (probability, effects) in effectResults)
                        {
                            // The doubled call sets each probability block apart from earlier text
                            // by an extra line break.
                            builder.AppendNewLineIfNotEmpty();
                            builder.AppendNewLineIfNotEmpty();
                            builder.Append(
                                EffectsProbabilityPreviewLocaKey
                                    .Format(new {probability = probability.ToString("0%")})
                                    .ToH2()
                            );
                            builder.AppendNewLineIfNotEmpty();
                            builder.Append(FormatEffectResults(effects));
                        }
                    }

                    return builder.ToString();
                }));

        /// <summary>
        /// An outcome with no effects still shows a localized italic line, so each probability
        /// block has a body; otherwise it shows one short description per line.
        /// </summary>
        private static string FormatEffectResults(IList<IJourneyEventEffectResult> results)
        {
            if (results.Count == 0)
            {
                return EffectsProbabilityPreviewNothingLocaKey.Localize().ToItalic();
            }

            return string.Join(
                "\n",
                results.Select(effectResult => effectResult.ShortDescription)
            );
        }

        public void Choose()
        {
            // Ignores clicks once the event is decided or when the option is unavailable, so the
            // click sound and the choice only happen for an open event and an available option.
            if (_event.WasChosen || !_option.IsAvailable)
            {
                return;
            }

            FabricEventManager.PostEvent(FabricEventName.UIJourneyTavernChoiceClick);
            _journey.ChooseEventOption(_option);
        }

        public void ChooseHover()
        {
            // The hover sound is skipped for unavailable options but still plays after the event
            // is decided.
            if (!_option.IsAvailable)
            {
                return;
            }

            FabricEventManager.PostEvent(FabricEventName.UIJourneyTavernChoiceHover);
        }
    }
}
