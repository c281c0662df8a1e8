namespace RALVALOR.Core.Models.Graphics.Profiles.Trees
{
    /// <summary>
    /// How the trees look: alive, or dead (eaten by locusts).
    /// </summary>
    public enum TreeType
    {
        Alive,
        Dead
    }

    public static class TreeTypeExtensions
    {
        /// <summary>
        /// Whether touching a tree shows its effect (falling leaves): a dead tree has none.
        /// </summary>
        public static bool ShowInteractionVisualEffect(this TreeType value)
        {
            return value == TreeType.Alive;
        }
    }
}
