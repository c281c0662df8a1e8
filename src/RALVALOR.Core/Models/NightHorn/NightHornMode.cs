namespace RALVALOR.Core.Models.NightHorn
{
    /// <summary>
    /// How the horn is blown: Trigger calls the tribe in silence, Both also sounds the horn.
    /// </summary>
    public enum NightHornMode
    {
        Trigger,
        Both
    }

    public static class NightHornModeExtensions
    {
        public static bool PlayNightHornSound(this NightHornMode value)
        {
            return value == NightHornMode.Both;
        }
    }
}
