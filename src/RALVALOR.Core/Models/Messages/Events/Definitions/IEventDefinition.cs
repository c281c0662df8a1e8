using System.Collections.Generic;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Backgrounds;

namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    public interface IEventDefinition
    {
        EventId Id { get; }

        /// <summary>
        /// The chain the event belongs to, named after its first event; an event on its own is its own chain.
        /// </summary>
        EventId EventChainId { get; }

        /// <summary>
        /// The day from which the event triggers once its conditions hold; 0 if only an option of another event
        /// triggers it.
        /// </summary>
        int Day { get; }

        IReadOnlyList<EventCondition> Conditions { get; }

        IReadOnlyList<EventOptionDefinition> Options { get; }

        IReadOnlyList<EventOption> AvailableOptions { get; }

        bool HasLore { get; }

        BackgroundId BackgroundId { get; }

        bool ForcePause { get; }

        EventWindowSize WindowSize { get; }

        FabricEventName SfxEventName { get; }
    }
}
