namespace RALVALOR.Core.Util.Arrays
{
    public static class ArraysExtensions
    {
    }
}
