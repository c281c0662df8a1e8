namespace RALVALOR.Core.Models.StartingChoices.Options.Effects
{
    public interface IStartingChoiceEffectResult
    {
    }
}
