/*
 * Holds a copy of the given factions and exposes only those whose status is Visible, each wrapped
 * in a new FactionViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Factions;
using static RALVALOR.Core.Localization.LocalizationExtensions;

namespace RALVALOR.Game.UI.Cohesion.Factions
{
    public class FactionsViewModel
    {
        private static readonly LocaKey TitleLocaKey = new (TableReferenceId.UiGame, "factions");
        
        private readonly List<IFaction> _factions;
        
        public FactionsViewModel(IEnumerable<IFaction> factions)
        {
            // Copied at construction, so later changes to the source sequence are not seen.
            // Status, however, is checked again on every enumeration of Factions.
            _factions = new List<IFaction>(factions);
        }
        
        public string Title => TitleLocaKey.Localize();
        public IEnumerable<FactionViewModel> Factions =>
            _factions.Where(faction => faction.Status == FactionStatus.Visible).Select(faction => new FactionViewModel(faction));
    }
}
