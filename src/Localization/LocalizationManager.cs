/*
 * Resolves LocaKey values to text from Unity Localization string tables, formats them with
 * SmartFormat, and reloads tables when the player's language setting changes. The static
 * EnsureIsLoadedAsync waits once for the localization system to finish starting up, and ResetState
 * clears that one-time flag. Zenject calls Initialize, which, when GameSettings.ValidateLocaKeys
 * is set, checks every known key, lists table entries no LocaKey refers to, and starts a
 * one-second timer that logs missing keys. It then fixes the culture and subscribes to language
 * changes. Localize and the validation pass both add to one missing-key set, which the timer logs
 * and empties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using RALVALOR.Core;
using RALVALOR.Core.Achievements;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Buildings;
using RALVALOR.Core.Caravan;
using RALVALOR.Core.CutScenes;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Messages.Events.Definitions.Effects;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Agents.Opinions;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Factions.Philosophical;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Models.InnerConflict;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Rituals;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.StartingChoices.Options.Effects;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tutorials;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Models.UI;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Modifications.Modifiers;
using RALVALOR.Core.Persistence.Autosave;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Settings;
using RALVALOR.Game.UI.SpiritualUpgrades.ChooseUpgrade;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;
using Zenject;

namespace RALVALOR.Game.Localization
{
    /// <summary>
    /// Serves as the game's ILocalizer for lookups and formatting, and as its ILocalizationManager
    /// for locale switching. Every lookup reads the global LocalizationSettings, so all instances
    /// see the same tables and selected locale.
    /// </summary>
    public class LocalizationManager : IInitializable, ILocalizer, ILocalizationManager
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(LocalizationManager));

        /// <summary>
        /// Static, so it is shared by every instance and by EnsureIsLoadedAsync. It becomes true
        /// only after the initialization operation has been awaited, and only ResetState sets it
        /// back to false.
        /// </summary>
        private static bool _wasLoaded;
        /// <summary>
        /// Collects keys whose lookup returned no entry, from Localize and from
        /// ValidateLocalizationKey. The set stores each LocaKey once, by its own equality, however
        /// often it is looked up. LogMissingLocaKeys empties it after each log.
        /// </summary>
        private readonly ISet<LocaKey> _missingLocaKeys = new HashSet<LocaKey>();
        private readonly ILanguageSettingsService _languageSettingsService;
        /// <summary>
        /// Running total across tables. The parameterless ListUnusedKeys sets it to zero before the
        /// pass. The public per-table overload only adds to it, so calling that overload on its own
        /// adds to whatever total is already there.
        /// </summary>
        private int _numberOfUnusedLocaKeys;

        [Inject]
        public LocalizationManager(ILanguageSettingsService languageSettingsService)
        {
            _languageSettingsService = languageSettingsService;
        }

        public static async UniTask EnsureIsLoadedAsync()
        {
            // Once a load has completed, later calls return at once. Callers that arrive before
            // the first load has finished each await the same initialization operation.
            if (_wasLoaded)
            {
                return;
            }

            Stopwatch stopwatch = Stopwatch.StartNew();
            // The flag is set only after this await. If the operation faults, the exception
            // reaches the caller, _wasLoaded stays false, and the next call awaits the operation
            // again.
            await LocalizationSettings.InitializationOperation.Task;
            
            stopwatch.Stop();
            Logger.LogInfo($"Initialization took {stopwatch.ElapsedMilliseconds}ms");

            _wasLoaded = true;
        }

        /// <summary>
        /// Order matters. Validation runs first and fills the missing-key set, so the timer started
        /// next logs that backlog on its first tick, about one second later. The culture is fixed
        /// before the language subscription can trigger any table loads.
        /// </summary>
        public void Initialize()
        {
            ValidateAllLocaKeys();
            InitializeLogMissingKeys();
            InitializeCultureInfo();
            InitializeLanguageChange();
        }

        private void InitializeLogMissingKeys()
        {
            // With validation off, no timer is started. LogMissingLocaKeys also checks this flag,
            // so it does nothing even if it is called some other way.
            if (!GameSettings.ValidateLocaKeys)
            {
                return;
            }

            TimeSpan interval = TimeSpan.FromSeconds(1d);
            // Each tick calls LogMissingLocaKeys, which returns early while the set is empty. The
            // subscription is passed to AddToProject and is never disposed here.
            Observable.Interval(interval)
                .Subscribe(_ => LogMissingLocaKeys())
                .AddToProject();
        }
        
        private void InitializeLanguageChange()
        {
            // Each selected Language is turned into a locale code with ToLocaleCode. That code
            // starts a full table load for its locale.
            _languageSettingsService.OnSelectedLanguageChangedAsObservable()
                .Select(language => language.ToLocaleCode())
                .Subscribe(SetSelectedLocaleAndLoadAllTables)
                .AddToProject();
        }

        public event SelectedLocaleChangedHandler OnSelectedLocaleChanged;

        /// <summary>
        /// Returns before loading finishes, because the work is started with UniTask.Void and not
        /// awaited. Callers learn that the switch is complete only through OnSelectedLocaleChanged.
        /// </summary>
        private void SetSelectedLocaleAndLoadAllTables(string code)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            Logger.LogInfo($"Setting selected locale to {code}");
            // The locale is looked up by its identifier code among the locales configured in the
            // project.
            Locale locale = LocalizationSettings.AvailableLocales.GetLocale(new LocaleIdentifier(code));
            UniTask
                .Void
                (
                    async () =>
                    {
                        // All string tables for the new locale are loaded before it becomes the
                        // selected locale. As a result, lookups made by listeners of
                        // OnSelectedLocaleChanged find the tables already in memory.
                        await LocalizationSettings.StringDatabase.GetAllTables(locale);
                        LocalizationSettings.SelectedLocale = locale;
                        stopwatch.Stop();
                        Logger.LogInfo($"Changed selected locale to {code} and loaded all tables in {stopwatch.ElapsedMilliseconds}ms");
                        // Raised only after the tables have loaded and the locale has been set.
                        // The null-conditional call allows the event to have no subscribers.
                        OnSelectedLocaleChanged?.Invoke();
                    }
                );
        }

        private static void InitializeCultureInfo()
        {
            // The culture is fixed to English no matter which game language is chosen. Formatting
            // that relies on CultureInfo.CurrentCulture therefore follows English conventions.
            CultureInfo.CurrentCulture = new CultureInfo("en");
            Logger.LogInfo($"Using culture info '{CultureInfo.CurrentCulture}'");
        }

        private void ValidateAllLocaKeys()
        {
            if (!GameSettings.ValidateLocaKeys)
            {
                return;
            }

            // Running every class constructor first makes sure that any LocaKey created in a
            // static field exists before the next two steps read LocaKey.Instances.
            EnsureStaticLocaKeysAreCreated();

            ValidateLocalizationKeys();

            ListUnusedKeys();
        }

        private void ListUnusedKeys()
        {
            _numberOfUnusedLocaKeys = 0;
            
            // Tables with an external validation predicate pass its negation as the restriction.
            // An entry the predicate accepts is skipped. For example, if the predicate returns
            // true for a key, the restriction returns false and the key is never reported as
            // unused. Only entries the predicate rejects are compared against the known LocaKeys.
            foreach (TableReferenceId tableReferenceId in Enums.GetValues<TableReferenceId>())
            {
                if (tableReferenceId.HasExternalValidation())
                {
                    ListUnusedKeys(tableReferenceId, key => !tableReferenceId.GetExternalValidationPredicate().Invoke(key));
                    continue;
                }
                
                ListUnusedKeys(tableReferenceId);
            }

            // Prints one summary warning for the whole pass, after the per-table warnings written
            // by the overload.
            if (_numberOfUnusedLocaKeys > 0)
            {
                Logger.LogWarning($"{_numberOfUnusedLocaKeys} loca keys are unused");
            }
        }

        private static void EnsureStaticLocaKeysAreCreated()
        {
            // Covers every type in the assemblies that Assemblies.GetAll returns. The IsClass
            // filter leaves structs, enums and interfaces out. RuntimeHelpers.RunClassConstructor
            // runs a type's static constructor at most once, so types that are already initialized
            // are not run again.
            Assemblies.GetAll()
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => type.IsClass)
                .Select(type => type.TypeHandle)
                .ForEach(RuntimeHelpers.RunClassConstructor);
        }

        /// <summary>
        /// Lets the next EnsureIsLoadedAsync call await initialization again instead of returning
        /// at once.
        /// </summary>
        public static void ResetState()
        {
            _wasLoaded = false;
        }

        /// <summary>
        /// Compares the entries of one table in the current locale with the keys of LocaKey
        /// instances that point at that table. Each entry key that no LocaKey uses is counted and
        /// logged. For example, a table holding A, B and C, checked against instances for A and C,
        /// reports only B and adds 1 to the total. A null restriction lets every non-empty key
        /// through.
        /// </summary>
        public void ListUnusedKeys(TableReferenceId tableReferenceId, Predicate<string> restriction = null)
        {
            ISet<string> existingLocaKeys = GetExistingLocaKeys(tableReferenceId);
            // The table is looked up by the enum member's name, so each TableReferenceId member
            // must match a table collection name. GetTable returns synchronously.
            StringTable languageStringTable = LocalizationSettings.StringDatabase.GetTable(Enums.NameOf(tableReferenceId));

            // A HashSet, so a key that appears in more than one entry is counted and listed only
            // once.
            HashSet<string> notExistingLocaKeys = new HashSet<string>();
            foreach (StringTableEntry tableEntry in languageStringTable.Values)
            {
                if (string.IsNullOrEmpty(tableEntry.Key))
                {
                    continue;
                }
                
                if (restriction != null && !restriction.Invoke(tableEntry.Key))
                {
                    continue;
                }
                
                if (!existingLocaKeys.Contains(tableEntry.Key))
                {
                    notExistingLocaKeys.Add(tableEntry.Key);
                }
            }

            _numberOfUnusedLocaKeys += notExistingLocaKeys.Count;
            
            if (notExistingLocaKeys.Count > 0)
            {
                Logger.LogWarning($"Unused loca key(s) in table '{tableReferenceId}'!\n{string.Join("\n", notExistingLocaKeys)}");
            }
        }

        /// <summary>
        /// Key strings of every registered LocaKey that targets this table. Turning them into a set
        /// gives the per-entry lookups in ListUnusedKeys constant time and removes duplicates.
        /// </summary>
        private ISet<string> GetExistingLocaKeys(TableReferenceId tableReferenceId)
        {
            return LocaKey.Instances
                .Where(key => key.TableReferenceId == tableReferenceId)
                .Select(values => values.TableEntryReference.Key)
                .ToHashSet();
        }
        
        private void ValidateLocalizationKeys()
        {
            // Every LocaKey that has been registered is checked first. The lines after it check
            // keys that are built on demand from enum members and never stored.
            ValidateLocalizationKeys(LocaKey.Instances);
            ValidateLocalizationKeys(Enums.GetValues<Language>(), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<Language>(), p => p.ToSelectionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<AutoSaveOption>(), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<GraphicsQuality>(), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<SuccessStatus>(), p => p.ToTitleLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<SuccessStatus>(), p => p.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<UIElementId>(), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<ActId>(), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<ActId>(), p => p.ToCaptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<ActId>(), p => p.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<ResourceType>(), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<ResourceType>(), p => p.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<MedicineConsumptionType>(), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<MedicineConsumptionType>(), p => p.ToConsumptionEffectDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TimeOfDay>(), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TimeOfDay>(), p => p.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TimeUnit>(), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TimeUnit>(), p => p.ToTimespanLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TimeUnit>(), p => p.ToTimespanShortLocaKey());
            // Where filters like HasLoca, HasLore, HasDanger or the VersionType flags limit a
            // check to members that are expected to have that text. Members the filter removes are
            // never looked up.
            ValidateLocalizationKeys(Enums.GetValues<PerkType>().Where(type => type.HasLoca()), p => p.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<BuildingType>(), b => b.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<BuildingType>(), b => b.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<BuildingType>().Where(type => type.HasLore()), b => b.ToLoreLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<RegistrationType>(), b => b.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<RegistrationType>(), b => b.ToChangeLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<RegistrationType>(), b => b.ToEmptyLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<BuildingUpgradeType>(), e => e.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<BuildingUpgradeType>().Where(type => type.HasLore()), e => e.ToLoreLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<BuildingUpgradeCategory>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<BuildingCategory>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<ModifierCategoryId>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<AnimalAttributeModifierId>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<JourneyStatus>().Where(status => status.HasLoca()), m => m.ToTitleLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<JourneyStatus>().Where(status => status.HasLoca()), m => m.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<JourneyStatus>().Where(status => status.HasLoca()), m => m.ToChapterLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<JourneyStatus>().Where(status => status.HasLoca()), m => m.ToActionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TribeAttributeType>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<AgentAttributeType>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<PhilosophyType>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<PhilosophyType>(), m => m.ToLoreLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradeType>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradeType>().Where(type => type.HasLore()), m => m.ToLoreLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradeTreeType>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradeTreeType>(), m => m.ToDescriptionLocaKey());
            // This enum's keys depend on a tree type, so each of the three tree types checked
            // below gets its own pair of name and description checks.
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradesChooseUpgrade>(), m => m.ToNameLocaKey(SpiritualUpgradeTreeType.Ticket));
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradesChooseUpgrade>(), m => m.ToDescriptionLocaKey(SpiritualUpgradeTreeType.Ticket));
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradesChooseUpgrade>(), m => m.ToNameLocaKey(SpiritualUpgradeTreeType.Donny));
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradesChooseUpgrade>(), m => m.ToDescriptionLocaKey(SpiritualUpgradeTreeType.Donny));
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradesChooseUpgrade>(), m => m.ToNameLocaKey(SpiritualUpgradeTreeType.Darko));
            ValidateLocalizationKeys(Enums.GetValues<SpiritualUpgradesChooseUpgrade>(), m => m.ToDescriptionLocaKey(SpiritualUpgradeTreeType.Darko));
            ValidateLocalizationKeys(Enums.GetValues<NeedType>(), m => m.ToShortLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<NeedType>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<NeedType>(), m => m.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<NeedType>(), m => m.ToLoreLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<BehaviourStep>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<AgentOpinionCategory>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<FactionOpinionCategory>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<DisasterType>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<DisasterType>(), m => m.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<NotificationId>(), m => m.ToTitleLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<NotificationId>(), m => m.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TierId>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TutorialStepId>(), stepId => stepId.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<VersionType>(), versionType => versionType.ToDisclaimerTitleLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<VersionType>(), versionType => versionType.ToDisclaimerDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<VersionType>().Where(t => t.ShowQuitGameConfirmation()), versionType => versionType.ToQuitConfirmationDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<VersionType>().Where(t => t.ShowResultWindowDisclaimer()), versionType => versionType.ToResultWindowDisclaimerTitleLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<VersionType>().Where(t => t.ShowResultWindowDisclaimer()), versionType => versionType.ToResultWindowDisclaimerDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<JourneyItem>(), stepId => stepId.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<JourneyDestination>(), stepId => stepId.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<JourneyDestination>(), stepId => stepId.ToHeadlineLocaKey());
            // Range(1, 20) produces the ordinals 1 through 20 inclusive. Each one is passed to
            // GetDestinationHeadlineOrdinalLocaKey, so the table needs ordinal headline keys for 1
            // to 20.
            ValidateLocalizationKeys(Enumerable.Range(1, 20).Select(JourneyDestinationExtensions.GetDestinationHeadlineOrdinalLocaKey));
            ValidateLocalizationKeys(Enums.GetValues<QuadrantId>(), m => m.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<QuadrantId>(), m => m.ToUnlockLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TradeRouteStatus>(), m => m.ToActionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<WaterLevel>(), stepId => stepId.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<WaterLevel>().Where(waterLevel => waterLevel.HasDanger()), waterLevel => waterLevel.ToDangerLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<FactionType>(), factionType => factionType.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<FactionType>(), factionType => factionType.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<FactionClusterType>(), factionClusterType => factionClusterType.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<TileType>(), tileType => tileType.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<RitualUnavailabilityReason>(), unavailabilityReason => unavailabilityReason.ToLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<AgentEmploymentType>(), agentEmploymentType => agentEmploymentType.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<MedicineType>(), type => type.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<InnerConflictType>(), type => type.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<BasicTraitType>(), type => type.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<CaravanType>(), type => type.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<CaravanAttributeType>(), type => type.ToNameLocaKey());
            ValidateLocalizationKeys(EventEffectExtensions.AllDescriptionLocaKeys());
            ValidateLocalizationKeys(JourneyEventEffectResultExtensions.AllDescriptionLocaKeys());
            ValidateLocalizationKeys(JourneyEventOptionCostResultExtension.AllDescriptionLocaKeys());
            ValidateLocalizationKeys(Enums.GetValues<AchievementId>().Where(id => id.HasLoca()), type => type.ToNameLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<AchievementId>().Where(id => id.HasLoca()), type => type.ToDescriptionLocaKey());
            ValidateLocalizationKeys(Enums.GetValues<IntroCutSceneShot>(), type => type.ToSubtitleLocaKey());
            ValidateLocalizationKeys(StartingChoiceEffectResultExtensions.AllDescriptionLocaKeys());
            ValidateLocalizationKeys(Enums.GetValues<MonumentDistrictType>().Where(t => t.HasLoca()), type => type.ToNameLocaKey());
            
        }

        /// <summary>
        /// Called every second by the timer. A key that is looked up again after being logged goes
        /// back into the set and appears in a later warning.
        /// </summary>
        private void LogMissingLocaKeys()
        {
            if (!GameSettings.ValidateLocaKeys || _missingLocaKeys.Count == 0)
            {
                return;
            }

            // Groups keys by table collection name so the warning lists each table once with its
            // missing keys beneath it.
            IEnumerable<IGrouping<string, LocaKey>> missingLocalizationKeys = _missingLocaKeys.GroupBy(key => key.TableReference.TableCollectionName);
            // The result reads "- Table\nkeyA\nkeyB", with a blank line between tables.
            string missingLocalizationFormatted = string.Join("\n\n", missingLocalizationKeys.Select(pair => $"- {pair.Key}\n{string.Join("\n", pair.Select(key => key.TableEntryReference.Key))}"));
            Logger.LogWarning($"Missing loca key(s)!\n{missingLocalizationFormatted}");
            _missingLocaKeys.Clear();
        }
        
        /// <summary>
        /// Uses an identity extractor, so keys that are already LocaKey values go through the same
        /// loop as keys derived from enum members.
        /// </summary>
        private void ValidateLocalizationKeys(IEnumerable<LocaKey> elements)
        {
            ValidateLocalizationKeys(elements, key => key);
        }

        private void ValidateLocalizationKeys<T>(IEnumerable<T> elements, Func<T, LocaKey> locaKeyExtractor)
        {
            foreach (T element in elements)
            {
                // Each key is looked up with no fallback. Every key whose lookup returns no entry
                // is added to the missing-key set.
                ValidateLocalizationKey(locaKeyExtractor.Invoke(element));
            }
        }

        /// <summary>
        /// Looks up the entry with the project's fallback settings. If no entry comes back, the key
        /// is recorded as missing and its ToString text is returned instead of null, so the caller
        /// always gets a string to display.
        /// </summary>
        public string Localize(LocaKey locaKey)
        {
            StringTableEntry stringTableEntry = LoadStringTableEntry(locaKey);
            if (stringTableEntry == null)
            {
                AddMissingLocaKey(locaKey);
                return locaKey.ToString();
            }

            return stringTableEntry.Value;
        }

        /// <summary>
        /// Chosen for a call with exactly one argument. If formatting throws, the exception is
        /// logged and the raw localized text is returned with its placeholders left in. For a
        /// missing key, the text being formatted is the key's ToString output.
        /// </summary>
        public string Format(LocaKey locaKey, object smartArg)
        {
            string localization = Localize(locaKey);
            try
            {
                // ReplaceColors runs only on successfully formatted text. The fallback path below
                // returns text it has not touched.
                return Smart.Format(localization, smartArg).ReplaceColors();
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                return localization;
            }
        }
        
        /// <summary>
        /// Under C# overload resolution, a single non-array argument binds to the object overload
        /// above. This overload is used for two or more arguments, or for an explicit object array.
        /// Errors are handled the same way as above.
        /// </summary>
        public string Format(LocaKey locaKey, params object[] smartArgs)
        {
            string localization = Localize(locaKey);
            try
            {
                return Smart.Format(localization, smartArgs).ReplaceColors();
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                return localization;
            }
        }

        /// <summary>
        /// Uses the project fallback, so a key found only in a fallback locale counts as existing.
        /// Unlike Localize, a miss here is not recorded.
        /// </summary>
        public bool Exists(LocaKey locaKey)
        {
            return LoadStringTableEntry(locaKey) != null;
        }

        /// <summary>
        /// Turns fallback off, so a key with no entry in the selected locale is recorded as missing
        /// even when a fallback locale has text for it.
        /// </summary>
        public void ValidateLocalizationKey(LocaKey locaKey)
        {            
            if (LoadStringTableEntry(locaKey, FallbackBehavior.DontUseFallback) == null)
            {
                AddMissingLocaKey(locaKey);
            }
        }

        private void AddMissingLocaKey(LocaKey locaKey)
        {
            _missingLocaKeys.Add(locaKey);
        }

        private static StringTableEntry LoadStringTableEntry(LocaKey locaKey, FallbackBehavior fallbackBehavior = FallbackBehavior.UseProjectSettings)
        {
            // GetTableEntryAsync takes the LocaKey's table and entry references. The third
            // argument is null, so the lookup uses the currently selected locale.
            AsyncOperationHandle<LocalizedDatabase<StringTable, StringTableEntry>.TableEntryResult> handle = LocalizationSettings.StringDatabase.GetTableEntryAsync(locaKey.TableReference, locaKey.TableEntryReference, null, fallbackBehavior);
            if (handle.Status != AsyncOperationStatus.Succeeded)
            {
                // If the handle has not already succeeded, this blocks the calling thread until
                // the load finishes, which lets the method return its result synchronously.
                handle.WaitForCompletion();
            }
            // Entry is null when the table holds no entry for the key. Localize, Exists and
            // ValidateLocalizationKey all treat that null as the key being absent.
            return handle.Result.Entry;
        }
    }
}
