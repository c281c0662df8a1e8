namespace RALVALOR.Core.Util.Logging
{
    public static class LoggingExtensions
    {
    }
}
