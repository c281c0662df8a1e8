using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Buildings
{
    public interface IBuilding
    {
        BuildingType Type { get; }

        Position Center { get; }

        /// <summary>
        /// The tiles the building stands on.
        /// </summary>
        IReadOnlyList<Position> Positions { get; }

        QuadrantId QuadrantId { get; }

        /// <summary>
        /// How many steps from the building its area reaches (0: it has none).
        /// </summary>
        int AreaRadius { get; }

        /// <summary>
        /// The positions of its area, where its workers work.
        /// </summary>
        IReadOnlyList<Position> Area { get; }

        Tags Tags { get; }

        /// <summary>
        /// The water of the tile the building stands on.
        /// </summary>
        ITileWater Water { get; }

        Activatable Activatable { get; }

        /// <summary>
        /// Whether the building is switched on.
        /// </summary>
        bool Active { get; }

        /// <summary>
        /// Whether the building works now (switched on and, if it needs workers, staffed), then each change.
        /// </summary>
        IObservable<bool> IsActuallyActive { get; }

        ModificationsContext ModificationsContext { get; }

        /// <summary>
        /// Whether the building can be destroyed now, then each change.
        /// </summary>
        IObservable<bool> OnCanBeDestroyedChangedAsObservable();

        IObservable<Unit> OnDestroyedAsObservable();

        void Destroy();
    }
}
