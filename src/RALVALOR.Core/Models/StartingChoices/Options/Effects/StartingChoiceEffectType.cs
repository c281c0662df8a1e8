namespace RALVALOR.Core.Models.StartingChoices.Options.Effects
{
    public enum StartingChoiceEffectType
    {
        /// <summary>
        /// The centre gets the amount of the resource.
        /// </summary>
        Resource,
        /// <summary>
        /// The tribe gets the perk.
        /// </summary>
        Perk
    }
}
