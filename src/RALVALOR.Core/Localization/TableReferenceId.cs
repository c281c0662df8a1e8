using System;

namespace RALVALOR.Core.Localization
{
    /// <summary>
    /// The string tables of the game; the name of a value is the name of its table. Ui is the UI table under the
    /// other spelling some views use.
    /// </summary>
    public enum TableReferenceId
    {
        Buildings,
        Buttons,
        CharacterSheet,
        Content,
        Credits,
        Description,
        DisasterLocust,
        Disasters,
        Factions,
        GameData,
        GameUI,
        Hud,
        InGameTable,
        Journey,
        JourneyEvents,
        JourneyWindow,
        Main,
        MainControlBar,
        MainTable,
        Needs,
        NightHorn,
        SelectedAgent,
        Settings,
        Shared,
        SpiritualUpgradesChooseUpgrade,
        Table,
        TextUi,
        Tooltip,
        Tooltips,
        Tribe,
        UI,
        UI_Components,
        UI_Typography,
        UiGame,
        UnitTexts,
        UnityOptions,
        UserInterface,
        UserInterface_SelectedTradeRoute,
        VeryCommon,
        View_Quadrant,

        Ui = UI
    }

    public static class TableReferenceIdExtensions
    {
        /// <summary>
        /// Whether some keys of the table are validated by a validator of their own (events, journey events,
        /// starting options), so that the general check for unused keys leaves them out.
        /// </summary>
        public static bool HasExternalValidation(this TableReferenceId tableReferenceId)
        {
            return tableReferenceId is TableReferenceId.GameData or TableReferenceId.JourneyEvents or TableReferenceId.Settings;
        }

        /// <summary>
        /// Tells which keys of the table the external validator is responsible for.
        /// </summary>
        public static Predicate<string> GetExternalValidationPredicate(this TableReferenceId tableReferenceId)
        {
            return tableReferenceId switch
            {
                TableReferenceId.GameData => key => key.StartsWith("event."),
                TableReferenceId.JourneyEvents => key => key.StartsWith("journeyEvent."),
                TableReferenceId.Settings => key => key.StartsWith("startingOption."),
                _ => _ => false
            };
        }
    }
}
