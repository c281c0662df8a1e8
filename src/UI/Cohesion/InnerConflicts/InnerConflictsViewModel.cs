/*
 * Keeps only locked, progressing and active conflicts. It orders them by status and then by
 * descending progress, and fixes the result as a list of view models at construction.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.InnerConflict;
using static RALVALOR.Core.Localization.LocalizationExtensions;

namespace RALVALOR.Game.UI.Cohesion.InnerConflicts
{
    public class InnerConflictsViewModel
    {
        private static readonly LocaKey TitleLocaKey = new (TableReferenceId.UiGame, "innerConflicts");
        
        public InnerConflictsViewModel(IEnumerable<IInnerConflict> conflicts)
        {
            // Status sorting uses the enum's numeric values. Equal statuses put higher progress
            // first, e.g. progress 7 and 3 are listed as 7, then 3.
            InnerConflicts = conflicts
                .Where(conflict => conflict.Status is
                    InnerConflictStatus.Locked or
                    InnerConflictStatus.Progressing or
                    InnerConflictStatus.Active)
                .OrderBy(conflict => conflict.Status)
                .ThenByDescending(conflict => conflict.Progress)
                .Select(conflict => new InnerConflictViewModel(conflict))
                .ToList();
        }
        
        public string Title => TitleLocaKey.Localize();
        public IList<InnerConflictViewModel> InnerConflicts { get; }
    }
}
