using RALVALOR.Core.Util.Logging;
using Sentry;
using Zenject;

namespace RALVALOR.Core.Util.CrashReporting
{
    /// <summary>
    /// Starts crash reporting to Sentry when the build names a DSN to report to.
    /// </summary>
    public class SentryInitializer : IInitializable
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(SentryInitializer));

        public void Initialize()
        {
            if (string.IsNullOrEmpty(GameSettings.CrashReportingDsn))
            {
                Logger.LogInfo("Crash reporting is off: no DSN in the settings");
                return;
            }

            SentrySdk.Init(options =>
            {
                options.Dsn = GameSettings.CrashReportingDsn;
                options.Release = GameSettings.ExtendedVersion;
            });
        }
    }
}
