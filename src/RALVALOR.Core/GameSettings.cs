/*
 * Loads the build's settings once, when the class is first touched, into a private Data object.
 * JsonUtility fills that object's public fields by matching their names to the JSON keys, and each
 * field is exposed as a static property. Most enum-valued settings are kept as strings and parsed
 * on every read, so a misspelt value throws only where it is read; the supported languages are
 * parsed once, at load. A missing or unreadable file makes the first access to any member fail,
 * and every later access fails the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using RALVALOR.Core.DistributionPlatform;
using RALVALOR.Core.Localization;
using UnityEngine;

namespace RALVALOR.Core
{
    /// <summary>
    /// The settings of this build of the game, read from GameSettings.json in the streaming assets.
    /// </summary>
    public static class GameSettings
    {
        private const string FileName = "GameSettings.json";

        /// <summary>
        /// Runs in the static initializer before SupportedLanguages below, which reads it; static
        /// initializers run in text order.
        /// </summary>
        private static readonly Data Settings = Load();

        public static string Version => Settings.version;
        /// <summary>
        /// Enum.Parse is case-sensitive here, so the string must match a VersionType member name
        /// exactly.
        /// </summary>
        public static VersionType Type => Enum.Parse<VersionType>(Settings.type);
        /// <summary>
        /// With version 1.4, type Beta and build 812 this gives "v1.4 Beta (build 812)".
        /// </summary>
        public static string ExtendedVersion => $"v{Settings.version} {Settings.type} (build {Settings.build})";
        public static GameDistributionPlatform DistributionPlatform => Enum.Parse<GameDistributionPlatform>(Settings.distributionPlatform);
        public static int TargetFrameRate => Settings.targetFrameRate;
        /// <summary>
        /// Parsed once at load rather than on each read, so an unknown language name fails the
        /// whole class's initialization.
        /// </summary>
        public static IList<Language> SupportedLanguages { get; } = Settings.supportedLanguages.Select(Enum.Parse<Language>).ToList();
        public static LogBehaviour DoTweenLogBehaviour => Enum.Parse<LogBehaviour>(Settings.doTweenLogBehaviour);
        public static bool PrettySaveGameFormat => Settings.prettySaveGameFormat;
        public static bool CheatsEnabled => Settings.cheatsEnabled;
        public static bool ValidateLocaKeys => Settings.validateLocaKeys;
        public static bool UnityUpgradeIssuesDetectionEnabled => Settings.unityUpgradeIssuesDetectionEnabled;
        public static string CrashReportingDsn => Settings.crashReportingDsn;
        public static string DiscordLink => Settings.discordLink;
        public static string FeedbackSurveyLink => Settings.feedbackSurveyLink;
        public static bool ValidateStyleSheets => Settings.validateStyleSheets;

        /// <summary>
        /// Debugging: the world's tick takes at least one and a half tick times, as on a slow device.
        /// </summary>
        public static bool SimulateSlowDevice => Settings.simulateSlowDevice;

        /// <summary>
        /// Debugging: the fake world window is part of the main scene's UI.
        /// </summary>
        public static bool FakeWorldEnabled => Settings.fakeWorldEnabled;

        public static bool AlwaysRenderUndergroundSprites => Settings.alwaysRenderUndergroundSprites;
        public static bool DrawMacroTileDebugMeshes => Settings.drawMacroTileDebugMeshes;
        public static bool ShowAgentDebugInformation => Settings.showAgentDebugInformation;
        public static bool UpdateTileNames => Settings.updateTileNames;

        /// <summary>
        /// Compares the parsed type, so a type string that names no VersionType throws here instead
        /// of showing or hiding the disclaimer.
        /// </summary>
        public static bool ShowIntroDisclaimer()
        {
            return Type != VersionType.Release;
        }

        private static Data Load()
        {
            string path = Path.Combine(Application.streamingAssetsPath, FileName);
            // Fields without a key in the JSON keep their defaults and keys without a field are
            // ignored, so a renamed field silently stops being read.
            return JsonUtility.FromJson<Data>(File.ReadAllText(path));
        }

        [Serializable]
        private class Data
        {
            public string version;
            public string build;
            public string type;
            public string distributionPlatform;
            public int targetFrameRate;
            public List<string> supportedLanguages;
            public string doTweenLogBehaviour;
            public bool prettySaveGameFormat;
            public bool cheatsEnabled;
            public bool validateLocaKeys;
            public bool unityUpgradeIssuesDetectionEnabled;
            public string crashReportingDsn;
            public string discordLink;
            public string feedbackSurveyLink;
            public bool validateStyleSheets;
            public bool simulateSlowDevice;
            public bool fakeWorldEnabled;
            public bool alwaysRenderUndergroundSprites;
            public bool drawMacroTileDebugMeshes;
            public bool showAgentDebugInformation;
            public bool updateTileNames;
        }
    }
}
