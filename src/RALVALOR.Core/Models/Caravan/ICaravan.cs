/*
 * Describes a caravan that others read and watch: where it stands, the quadrant it heads for, its
 * oxen, its load and its status, with streams for each move, each status change and its
 * destruction.
 */
using System;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Pathfinding;
using UniRx;

namespace RALVALOR.Core.Models.Caravan
{
    /// <summary>
    /// An ox cart that travels between quadrants.
    /// </summary>
    public interface ICaravan : ISubject
    {
        int Id { get; }

        CaravanType Type { get; }

        Position CurrentPosition { get; }

        QuadrantId Destination { get; }

        Ox Ox { get; }

        /// <summary>
        /// What it carries.
        /// </summary>
        IResourceStorage ResourceStorage { get; }

        CaravanStatus Status { get; }

        IObservable<Movement> OnMovedAsObservable();

        IObservable<Unit> OnDestroyedAsObservable();

        /// <summary>
        /// Each event carries the caravan itself, so one subscriber can tell many caravans apart.
        /// </summary>
        IObservable<(ICaravan Caravan, CaravanStatus Status)> OnStatusChangedAsObservable();
    }
}
