namespace RALVALOR.Core.Models.Messages.Events.Definitions.Effects
{
    public enum EventEffectType
    {
        /// <summary>
        /// The tribe gains the amount of the resource (loses it if negative).
        /// </summary>
        ChangeResource,

        /// <summary>
        /// The event of the effect's event id triggers next, in the same chain context.
        /// </summary>
        TriggerEvent
    }
}
