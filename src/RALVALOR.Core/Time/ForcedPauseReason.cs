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
}
