using System;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Models.Factions;
using UnityEngine;

namespace RALVALOR.Core.Models.InnerConflict.Definitions
{
    /// <summary>
    /// An inner conflict between two factions: how many ticks it takes to break out and how long it lasts.
    /// </summary>
    [Serializable]
    public class ConflictDefinition
    {
        [SerializeField] private InnerConflictType type;
        [SerializeField] private FactionType first;
        [SerializeField] private FactionType second;
        [SerializeField] private BackgroundId background;
        [SerializeField] private int progressDurationInTicks;
        [SerializeField] private int activeDurationInTicks;

        public InnerConflictType Type => type;

        public FactionType First => first;

        public FactionType Second => second;

        public BackgroundId Background => background;

        public int ProgressDurationInTicks => progressDurationInTicks;

        public int ActiveDurationInTicks => activeDurationInTicks;
    }
}
