/*
 * Exposes an event's texts, lore, agents-stage flag, background and options to the event window.
 * Title and description are formatted with the event's context. A category class exists only for
 * weighted event definitions.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Backgrounds;

namespace RALVALOR.Game.UI.EventWindow
{
    public class EventWindowViewModel
    {
        private readonly IEvent _event;

        public EventWindowViewModel(IEvent evt)
        {
            _event = evt;
        }

        /// <summary>
        /// Any non-weighted definition yields an empty string.
        /// </summary>
        public string CategoryClassName =>
            _event.EventDefinition is WeightedEventDefinition weightedEventDefinition
                ? $"category-{weightedEventDefinition.Category.ToKebabCase()}"
                : string.Empty;

        public string Title => _event.EventDefinition.Id.ToTitleLocaKey().Format(new{Context = _event.Context});
        public string Description => _event.EventDefinition.Id.ToDescriptionLocaKey().Format(new{Context = _event.Context});

        public bool HasLore => _event.EventDefinition.HasLore;
		
        public string Lore => _event.EventDefinition.Id.ToLoreLocaKey().Localize();

        public bool HasAgentsStage => _event.HasAgentsStage;

        /// <summary>
        /// Options whose condition is hidden are dropped and the rest are kept; each kept option
        /// gets its own view model, which evaluates the condition again.
        /// </summary>
        public IEnumerable<EventWindowOptionViewModel> Options =>
            _event.EventDefinition.AvailableOptions
                .Where(option => _event.EvaluateOptionCondition(option) != EventOptionConditionEvaluationResult.Hidden)
                .Select(option => new EventWindowOptionViewModel(_event, option));
        
        /// <summary>
        /// A new background view model is built on each read.
        /// </summary>
        public BackgroundViewModel BackgroundViewModel => new(_event.EventDefinition.BackgroundId);
    }
}
