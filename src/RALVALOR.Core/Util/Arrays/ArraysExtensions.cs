namespace RALVALOR.Core.Util.Arrays
{
    /// <summary>
    /// Helpers for arrays; the Game imports this namespace, its callers use Unity's own array APIs so far.
    /// </summary>
    public static class ArraysExtensions
    {
    }
}
