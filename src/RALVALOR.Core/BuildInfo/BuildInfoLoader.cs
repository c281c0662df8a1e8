using RALVALOR.Core.Util.Logging;
using Zenject;

namespace RALVALOR.Core.BuildInfo
{
    /// <summary>
    /// Writes which build of the game runs into the log when the game starts.
    /// </summary>
    public class BuildInfoLoader : IInitializable
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(BuildInfoLoader));

        public void Initialize()
        {
            Logger.LogInfo($"RALVALOR {GameSettings.ExtendedVersion}");
        }
    }
}
