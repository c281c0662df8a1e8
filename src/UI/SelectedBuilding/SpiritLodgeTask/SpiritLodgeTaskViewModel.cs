/*
 * Decides from the building's type whether the spirit lodge task note applies; any IRitualBuilding
 * qualifies. It also provides the note's text, localized from the UI_Components table on every
 * read.
 */
using JetBrains.Annotations;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Rituals;

namespace RALVALOR.Game.UI.SelectedBuilding.SpiritLodgeTask
{
    [UsedImplicitly]
    public class SpiritLodgeTaskViewModel
    {
        private static readonly LocaKey SpiritLodgeTaskDescriptionLocaKey =
            new(TableReferenceId.UI_Components, "spiritLodgeTask.Description");

        private readonly IBuilding _building;

        public SpiritLodgeTaskViewModel(IBuilding building)
        {
            _building = building;
        }

        public bool HasSpiritLodgeTask => _building is IRitualBuilding;

        public string SpiritLodgeTaskDescription => SpiritLodgeTaskDescriptionLocaKey.Localize();
    }
}
