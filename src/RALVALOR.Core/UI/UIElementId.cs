using UnityEngine;

namespace RALVALOR.Core.UI
{
    /// <summary>
    /// The windows and panels that are shown and hidden through <see cref="IUIElementService"/>.
    /// Where the game names one window in two ways, both names stand for the same value.
    /// </summary>
    public enum UIElementId
    {
        ActsWindow,
        Agents,
        BuildingUpgrades,
        Buildings,
        CheatWindow,
        ChooseSpiritualUpgradeGreenPath,
        ChooseSpiritualUpgradeRedPath,
        CohesionWindow,
        DebugLabelAgents,
        DebugWindow,
        GamePreferencesWindow,
        JourneyWindow,
        LoadingScreen,
        PhilosophyIndicator,
        PhilosophyPanel,
        ResultWindow,
        ResultWindowDisclaimer,
        SaveGameOverlay,
        SelectedAgent,
        SelectedBuilding,
        SelectedCaravanHud,
        SelectedLocustHiveHud,
        SelectedTradeRoute,
        SendOutpostCaravan,
        SpiritualUpgradesChooseUpgradeForest,
        SpiritualUpgradesWindow,
        TradeCaravan,
        Tribe,
        Upgrades,

        Act = ActsWindow,
        AgentManagement = Agents,
        AreaExplorationResultsSplash = JourneyWindow,
        BuildingBlueprints = Buildings,
        BuildingUpgrade = BuildingUpgrades,
        Cohesion = CohesionWindow,
        Philosophies = PhilosophyPanel,
        SelectAgent = SelectedBuilding,
        SendCaravanPanel = SendOutpostCaravan,
        SendOutpostCaravanPopup = SendOutpostCaravan,
        ViewJourney = JourneyWindow,
        Worship = SpiritualUpgradesWindow
    }

    public static class UIElementIdHotKeys
    {
        /// <summary>
        /// The key that toggles the element, if it has one.
        /// </summary>
        public static KeyCode? ToKeyCode(this UIElementId id)
        {
            return id switch
            {
                UIElementId.GamePreferencesWindow => KeyCode.Escape,
                UIElementId.Tribe => KeyCode.T,
                UIElementId.Buildings => KeyCode.B,
                UIElementId.BuildingUpgrades => KeyCode.U,
                UIElementId.Agents => KeyCode.G,
                UIElementId.CohesionWindow => KeyCode.C,
                UIElementId.PhilosophyPanel => KeyCode.P,
                UIElementId.SpiritualUpgradesWindow => KeyCode.K,
                UIElementId.ActsWindow => KeyCode.J,
                UIElementId.CheatWindow => KeyCode.Y,
                UIElementId.DebugWindow => KeyCode.F3,
                UIElementId.DebugLabelAgents => KeyCode.F4,
                _ => null
            };
        }

        /// <summary>
        /// The debug aids open only when their key is pressed twice within half a second.
        /// </summary>
        public static bool RequiresDoubleKeyStroke(this UIElementId id)
        {
            return id is UIElementId.CheatWindow or UIElementId.DebugWindow or UIElementId.DebugLabelAgents;
        }
    }
}
