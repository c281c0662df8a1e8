namespace RALVALOR.Core.Models.StartingChoices.Options.Effects
{
    /// <summary>
    /// What an option's effect does, as the player reads it.
    /// </summary>
    public interface IStartingChoiceEffectResult
    {
        string Description { get; }
    }
}
