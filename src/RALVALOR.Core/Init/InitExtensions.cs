namespace RALVALOR.Core.Init
{
    /// <summary>
    /// Helpers for starting things up; the Game imports this namespace, its callers use Unity's own APIs so far.
    /// </summary>
    public static class InitExtensions
    {
    }
}
