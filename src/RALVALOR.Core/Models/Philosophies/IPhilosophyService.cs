using System;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Philosophies
{
    /// <summary>
    /// The philosophies of the tribe's quadrants, shown one quadrant at a time.
    /// </summary>
    public interface IPhilosophyService
    {
        /// <summary>
        /// Improvement (upper) against protection (lower) in the selected quadrant.
        /// </summary>
        IPhilosophyAxis ImprovementProtectionAxis { get; }

        /// <summary>
        /// Freedom (upper) against control (lower) in the selected quadrant.
        /// </summary>
        IPhilosophyAxis FreedomControlAxis { get; }

        void SelectNextQuadrant();

        void SelectPreviousQuadrant();

        IObservable<int> OnNumberOfQuadrantsChangedAsObservable();

        IObservable<QuadrantId> OnSelectedQuadrantChangedAsObservable();
    }
}
