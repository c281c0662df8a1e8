namespace RALVALOR.Core.Util.Extensions
{
    public static class ExtensionsExtensions
    {
    }
}
