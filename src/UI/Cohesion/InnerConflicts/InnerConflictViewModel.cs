/*
 * Presents one inner conflict: localized names, background class, remaining days, bar height, and
 * score and status classes. It also reports which row view type should display the conflict. Each
 * property reads the conflict at the moment it is accessed.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.InnerConflict;
using UnityEngine;
using UnityEngine.UIElements;
using static RALVALOR.Core.Localization.LocalizationExtensions;

namespace RALVALOR.Game.UI.Cohesion.InnerConflicts
{
    public class InnerConflictViewModel
    {
        private static readonly LocaKey DaysLeftLocaKey = new (TableReferenceId.UiGame, "innerConflicts.daysLeft");
        
        private readonly IInnerConflict _innerConflict;
        
        public InnerConflictViewModel(IInnerConflict innerConflict)
        {
            _innerConflict = innerConflict;
        }
        
        public string Name => _innerConflict.Definition.Type.ToNameLocaKey().Localize();
        public string BackgroundRightClassName => _innerConflict.Definition.Background.ToBackgroundStyleClassName();
        public string FactionNameFirst => _innerConflict.Participants.First.Type.ToNameLocaKey().Localize();
        public string FactionNameSecond => _innerConflict.Participants.Second.Type.ToNameLocaKey().Localize();
        public string Versus => LocaKeys.Versus.Localize();
        public string DaysLeftLabel => DaysLeftLocaKey.Localize();
        /// <summary>
        /// TicksLeft is divided by 480 and rounded up, e.g. 500 gives 2, 480 gives 1 and 0 gives 0.
        /// </summary>
        public string DaysLeftValue => Mathf.CeilToInt(_innerConflict.TicksLeft / 480f).ToString();
        /// <summary>
        /// The fraction is turned into a whole percent, e.g. 0.426 gives 43%.
        /// </summary>
        public StyleLength BarHeight => new(new Length(Mathf.RoundToInt(_innerConflict.ProgressAsFraction * 100), LengthUnit.Percent));

        /// <summary>
        /// Only scores from -4 to 4 map to a class; any other score throws
        /// ArgumentOutOfRangeException when the property is read by InnerConflictActiveView.Bind.
        /// </summary>
        public string ScoreClassName => _innerConflict.Score switch
        {
            -4 => "score-minus-4",
            -3 => "score-minus-3",
            -2 => "score-minus-2",
            -1 => "score-minus-1",
            0 => "score-zero",
            1 => "score-plus-1",
            2 => "score-plus-2",
            3 => "score-plus-3",
            4 => "score-plus-4",
            _ => throw new ArgumentOutOfRangeException()
        };
        
        /// <summary>
        /// Uses the enum member's name as written, e.g. Active gives "status-Active".
        /// </summary>
        public string StatusClassName => $"status-{_innerConflict.Status}";

        /// <summary>
        /// Locked and unmatched statuses share the progressing row. Finished gets its own type, but
        /// InnerConflictsViewModel excludes finished conflicts before any view is chosen.
        /// </summary>
        public InnerConflictViewModelType ViewModelType => _innerConflict.Status switch
        {
            InnerConflictStatus.Locked => InnerConflictViewModelType.Progressing,
            InnerConflictStatus.Progressing => InnerConflictViewModelType.Progressing,
            InnerConflictStatus.Active => InnerConflictViewModelType.Active,
            InnerConflictStatus.Finished => InnerConflictViewModelType.Finished,
            _ => InnerConflictViewModelType.Progressing
        };
    }
}
