/*
 * Wraps one event option for display. Its condition is evaluated once in the constructor, and that
 * result drives both the option's USS class and whether Choose acts. Caption and Effects are
 * localized streams built from the option. Choose posts a click sound and passes the option to the
 * event unless its condition failed.
 */
using System;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Messages;
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.EventWindow
{
    public class EventWindowOptionViewModel
    {
        private readonly IEvent _event;
        private readonly EventOptionConditionEvaluationResult _evaluationResult;

        public EventWindowOptionViewModel(IEvent evt, EventOption option)
        {
            _event = evt;
            Option = option;
            // Evaluated once, so later game-state changes are not reflected in this instance's
            // class or in Choose.
            _evaluationResult = _event.EvaluateOptionCondition(option);
        }

        public EventOption Option { get; }

        /// <summary>
        /// The caption key depends on the event definition id, and the event context is passed in
        /// for formatting.
        /// </summary>
        public IObservable<string> Caption =>
            Observable.Return(Option)
                .Localize(option =>
                    option.ToCaptionLocaKey(_event.EventDefinition.Id).Format(new{Context = _event.Context}));

        /// <summary>
        /// Effects come as a function, so the text is built when it is called; each effect
        /// description is joined with a blank line, so effects "A" and "B" give "A\n\nB".
        /// </summary>
        public IObservable<Func<string>> Effects =>
            Observable.Return(Option)
                .Localize(_ => (Func<string>) (() => String.Join("\n\n",
                    _event.GetEffects(Option).Select(effect => effect.Description))));

        public string OptionClassName => _evaluationResult.ToUssClassName();

        public void Choose()
        {
            // A failed option stays visible but clicking it does nothing, with no sound.
            if (_evaluationResult == EventOptionConditionEvaluationResult.Failed)
            {
                return;
            }

            FabricEventManager.PostEvent(FabricEventName.ClickEventOption);
            _event.ChooseOption(Option);
        }

        public void ChooseHover()
        {
            FabricEventManager.PostEvent(FabricEventName.HoverEventOption);
        }
    }
}
