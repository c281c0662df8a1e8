using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Core.Time
{
    /// <summary>
    /// Why the game is paused regardless of the player's own pause: while any reason holds, time stands still.
    /// </summary>
    public enum ForcedPauseReason
    {
        ActsWindow,
        BuildingUpgrades,
        CampManagement,
        CheatWindowShown,
        CohesionWindow,
        EventFullScreen,
        EventMediumSize,
        GameOver,
        GamePreferencesOpened,
        HideUI,
        JourneyModal,
        Loading,
        Menu,
        Philosophy,
        Saving,
        SelectedTradeRoute,
        SendOutpostCaravanWindow,
        StrategyCamera,
        System,
        Tutorial
    }

    public static class ForcedPauseReasonExtensions
    {
        /// <summary>
        /// The current view that the audio mix follows while the reason pauses the game.
        /// </summary>
        public static FabricCurrentViewValue ToFabricSwitchValue(this ForcedPauseReason reason)
        {
            return reason switch
            {
                ForcedPauseReason.StrategyCamera => FabricCurrentViewValue.StrategyView,
                ForcedPauseReason.GameOver => FabricCurrentViewValue.Game_Over,
                ForcedPauseReason.EventFullScreen or ForcedPauseReason.EventMediumSize => FabricCurrentViewValue.FABRIC_CURRENTVIEW_EVENT,
                ForcedPauseReason.Menu or ForcedPauseReason.GamePreferencesOpened => FabricCurrentViewValue.Menu,
                _ => FabricCurrentViewValue.FABRIC_CURRENTVIEW_MAIN
            };
        }
    }
}
