/*
 * Chooses the locale that Unity's localization system starts with. A language reported by the
 * distribution platform is first handed to the shared language settings service, and the locale is
 * then looked up from whatever language that service ends up selecting.
 */
using System;
using RALVALOR.Core.DistributionPlatform;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Settings;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using IStartupLocaleSelector = UnityEngine.Localization.Settings.IStartupLocaleSelector;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.Localization
{
    [Serializable]
    public class DistributionPlatformLocaleSelector : IStartupLocaleSelector
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(DistributionPlatformLocaleSelector));
        /// <summary>
        /// Resolved through the static holder, which creates and initializes the service on first
        /// read, so this selector needs no dependency injection.
        /// </summary>
        private ILanguageSettingsService LanguageSettingsService => LanguageSettingsServiceInstanceHolder.Instance;

        public Locale GetStartupLocale(ILocalesProvider availableLocales)
        {
            Language? distributionLanguage = IDistributionPlatformService.Language;
            if (distributionLanguage.HasValue)
            {
                // The service decides whether the platform language replaces a stored manual
                // choice; the platform value is never used directly for the lookup.
                LanguageSettingsService.SetLanguageFromDistributionPlatform(distributionLanguage.Value);
            }

            // The lookup always uses SelectedLanguage, so with no platform language the persisted
            // selection decides the locale.
            return availableLocales.GetLocale(LanguageSettingsService.SelectedLanguage.ToLocaleCode());
        }
    }
}
