using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models.Tiles
{
    /// <summary>
    /// The tiles of the map.
    /// </summary>
    public interface ITileService
    {
        IReadOnlyList<ITile> Tiles { get; }

        bool Exists(Position position);

        ITile Get(Position position);

        IEnumerable<T> GetTilesOfType<T>();

        /// <summary>
        /// Once, when the tiles of the map are placed (at once if they are).
        /// </summary>
        IObservable<Unit> OnAllTilesPlacedAObservable();

        /// <summary>
        /// Punches the tiles out of the ground together: each becomes a hole.
        /// </summary>
        void PunchTiles(IReadOnlyCollection<Position> positions);

        /// <summary>
        /// The positions of the tiles punched out together.
        /// </summary>
        IObservable<IReadOnlyCollection<Position>> OnTilesPunchedAObservable();
    }
}
