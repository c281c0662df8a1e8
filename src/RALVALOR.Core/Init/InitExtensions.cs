namespace RALVALOR.Core.Init
{
    public static class InitExtensions
    {
    }
}
