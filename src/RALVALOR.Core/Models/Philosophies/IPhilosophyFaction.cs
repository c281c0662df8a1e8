using RALVALOR.Core.Models.Factions;

namespace RALVALOR.Core.Models.Philosophies
{
    /// <summary>
    /// The faction that holds a philosophy, and what its members think of the tribe's course.
    /// </summary>
    public interface IPhilosophyFaction
    {
        IFaction Faction { get; }

        float AverageOpinion { get; }
    }
}
