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

        IObservable<Movement> OnMovedAsObservable();

        IObservable<AnimalAnimation> OnAnimationAsObservable();

        IObservable<Unit> OnDepletedAsObservable();
    }
}
