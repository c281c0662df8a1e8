/*
 * Checks at startup that USS files define a rule for every value of several game enums. Zenject
 * calls Initialize, which does nothing unless GameSettings.ValidateStyleSheets is set. Otherwise
 * each Validate call reads one file, builds the expected selectors and clears _success if any
 * selector is missing. The closing debug message therefore appears only when every check passes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RALVALOR.Core;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using Zenject;

namespace RALVALOR.Game.UI
{
    public class StyleSheetsValidator : IInitializable
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(StyleSheetsValidator));
        
        private readonly StyleSheets _styleSheets;
        private bool _success = false;

        [Inject]
        public StyleSheetsValidator(StyleSheets styleSheets)
        {
            _styleSheets = styleSheets;
        }

        public void Initialize()
        {
            if (!GameSettings.ValidateStyleSheets) return;
            _success = true;

            var stopwatch = Stopwatch.StartNew();
            this.Validate<PerkType>(PerkTypeExtensions.ToUssClassName, _styleSheets.Perks, ".perk");
            // Medicine consumption classes are checked in the perk sheet under the same '.perk'
            // prefix.
            this.Validate<MedicineConsumptionType>(MedicineEffectTypeExtensions.ToPerkUssClassName, _styleSheets.Perks, ".perk");
            // The empty prefix checks the bare class. The trailing space makes the other prefix a
            // descendant selector, giving '.upgrade-node.locked .x' for a class 'x'.
            this.Validate<BuildingUpgradeType>(BuildingUpgradeTypeExtensions.ToUssClassName, _styleSheets.BuildingUpgrades, "", ".upgrade-node.locked ");
            this.Validate<ActId>(ActIdExtensions.ToUssClassName, _styleSheets.Acts, ".act", ".act-background-image");
            this.Validate<BuildingType>(BuildingTypeExtensions.ToUssClassName, _styleSheets.Buildings, ".building-icon", ".building-image");
            this.Validate<SpiritualUpgradeType>(SpiritualUpgradeTypeExtensions.ToUssClassName, _styleSheets.SpiritualUpgrades, ".spiritual-upgrades .spiritual-upgrade .spiritual-upgrade-icon");
            this.Validate<BackgroundId>(EventBackgroundIdExtensions.ToBackgroundStyleClassName, _styleSheets.Backgrounds, ".background-small", ".background-medium", ".background-large");
            this.Validate<JourneyItem>(JourneyItemExtensions.ToIconClass, _styleSheets.JourneyItems, "");
            this.Validate<FactionType>(FactionTypeExtensions.ToIconClass, _styleSheets.Factions, "");
            stopwatch.Stop();

            if (_success)
            {
                Logger.LogDebug($"USS rules were successfully validated in {stopwatch.ElapsedMilliseconds}ms");
            }
        }

        private void Validate<T>(Func<T, string> ussClassExtractor, string fileName, params string[] prefixes) where T : Enum
        {
            // The path is resolved against the process working directory, and a missing file
            // throws and stops the remaining checks.
            var content = File.ReadAllText(fileName);
            var missingDefinitions = Enums.GetValues<T>()
                .Select(ussClassExtractor)
                .SelectMany(selector => prefixes.Select(prefix => prefix + "." + selector))
                .Where(selector =>
                {
                    // Only dots are escaped. A rule counts as present only if its line holds
                    // exactly the selector, one space and an opening brace, as '^\.perk\.x \{$'
                    // checks; grouped selectors or other spacing count as missing.
                    var regexFriendlySelector = "^" + selector.Replace(".", "\\.") + " \\{$";
                    return !Regex.Match(content, regexFriendlySelector, RegexOptions.Multiline).Success;
                })
                .Select(selector => $"{selector} {{\n}}")
                .ToList();

            if (missingDefinitions.Count > 0)
            {
                Logger.LogWarning($"Missing USS rules!\n- {fileName}\n\n{string.Join("\n", missingDefinitions)}");
                _success = false;
            }
        }
    }
}
