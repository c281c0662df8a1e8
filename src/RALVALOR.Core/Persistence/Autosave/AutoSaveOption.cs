/*
 * Lists how often the run is saved on its own, with each option's name key and its interval in
 * days. It also keeps the player's choice in the player prefs. The choice is stored as the
 * option's integer value and is read back by casting. When nothing has been stored yet, the
 * default applies.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Users;

namespace RALVALOR.Core.Persistence.Autosave
{
    /// <summary>
    /// How often the game is saved on its own.
    /// </summary>
    public enum AutoSaveOption
    {
        /// <summary>
        /// The options are stored by their integer value, so reordering them or inserting a new one
        /// before the last would change what earlier stored choices mean.
        /// </summary>
        Off,
        EveryDay,
        EveryThreeDays,
        EveryWeek
    }

    public static class AutoSaveOptionExtensions
    {
        public static LocaKey ToNameLocaKey(this AutoSaveOption option)
        {
            return new LocaKey(TableReferenceId.GameUI, $"game.settings.autoSave.{option}");
        }

        /// <summary>
        /// Every how many days the run is saved (0: never).
        /// </summary>
        public static int ToDays(this AutoSaveOption option)
        {
            // Off is not listed here, so it falls through to 0, which the autosave service reads
            // as never saving; EveryThreeDays gives 3.
            return option switch
            {
                AutoSaveOption.EveryDay => 1,
                AutoSaveOption.EveryThreeDays => 3,
                AutoSaveOption.EveryWeek => 7,
                _ => 0
            };
        }
    }

    public interface IAutoSaveOptionRepository
    {
        AutoSaveOption SelectedAutoSaveOption { get; }
        void SetAutoSaveOption(AutoSaveOption autoSaveOption);
    }

    /// <summary>
    /// Keeps the chosen autosave option in the player prefs.
    /// </summary>
    public class AutoSaveOptionRepository : IAutoSaveOptionRepository
    {
        /// <summary>
        /// This is returned whenever the prefs have no autosave key yet, such as on a first start.
        /// </summary>
        private const AutoSaveOption DefaultOption = AutoSaveOption.EveryDay;

        private readonly IPlayerPrefsRepository _playerPrefsRepository;

        public AutoSaveOptionRepository(IPlayerPrefsRepository playerPrefsRepository)
        {
            _playerPrefsRepository = playerPrefsRepository;
        }

        public AutoSaveOption SelectedAutoSaveOption => _playerPrefsRepository.HasKey(PlayerPrefsKey.AutoSaveOption)
            ? (AutoSaveOption)_playerPrefsRepository.GetInt(PlayerPrefsKey.AutoSaveOption)
            : DefaultOption;

        public void SetAutoSaveOption(AutoSaveOption autoSaveOption)
        {
            // The enum is written as its integer, matching the cast in SelectedAutoSaveOption.
            _playerPrefsRepository.SetInt(PlayerPrefsKey.AutoSaveOption, (int)autoSaveOption);
            _playerPrefsRepository.Save();
        }
    }
}
