using System;

namespace RALVALOR.Core.Persistence.Versioning
{
    public static class VersionNumberExtensions
    {
        /// <summary>
        /// The game's version is written into the save games, so it has to be a version number (major.minor.patch).
        /// </summary>
        public static void Validate()
        {
            // The result is unused; only the throw on a bad version matters.
            ToVersion(GameSettings.Version);
        }

        private static Version ToVersion(string versionNumber)
        {
            if (!System.Version.TryParse(versionNumber, out Version version) || version.Build < 0 || version.Revision >= 0)
            {
                throw new FormatException($"'{versionNumber}' is no version number of the form major.minor.patch");
            }

            return version;
        }
    }
}
