using System;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Pathfinding;
using UniRx;

namespace RALVALOR.Core.Models.Animals
{
    /// <summary>
    /// An animal of the map; it wanders until it is hunted down (depleted).
    /// </summary>
    public interface IAnimal : ISubject
    {
        int Id { get; }

        Position CurrentPosition { get; }

        AnimalAnimation? CurrentAnimation { get; }

        SubjectVisibility Visibility { get; }

        /// <summary>
        /// Whether it has been hunted down.
        /// </summary>
        bool IsDepleted { get; }

        /// <summary>
        /// It is hunted down, and is gone from the map.
        /// </summary>
        void Deplete();

        IObservable<Movement> OnMovedAsObservable();

        IObservable<AnimalAnimation> OnAnimationAsObservable();

        IObservable<Unit> OnDepletedAsObservable();
    }
}
