using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    public static class EventDefinitionExtensions
    {
        /// <summary>
        /// The sound played when the event triggers.
        /// </summary>
        public static FabricEventName ToFabricEventName(this IEventDefinition definition)
        {
            return definition.SfxEventName;
        }
    }
}
