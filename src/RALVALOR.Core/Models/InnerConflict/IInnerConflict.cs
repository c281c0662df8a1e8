using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.InnerConflict.Definitions;

namespace RALVALOR.Core.Models.InnerConflict
{
    public interface IInnerConflict
    {
        ConflictDefinition Definition { get; }

        (IFaction First, IFaction Second) Participants { get; }

        InnerConflictStatus Status { get; }

        /// <summary>
        /// The ticks it has progressed towards breaking out.
        /// </summary>
        float Progress { get; }

        /// <summary>
        /// How far it has progressed towards breaking out, or while active how much of its time has passed, 0 to 1.
        /// </summary>
        float ProgressAsFraction { get; }

        /// <summary>
        /// Which faction is ahead, from -4 (the second) to 4 (the first), by their sizes.
        /// </summary>
        int Score { get; }

        float TicksLeft { get; }

        /// <summary>
        /// Lets the conflict break out now.
        /// </summary>
        void ForceStart();
    }
}
