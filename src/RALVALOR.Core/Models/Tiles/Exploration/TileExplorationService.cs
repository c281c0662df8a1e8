/*
 * Keeps one set of positions per exploration status, in step with the tiles. The sets are built
 * once the tile service reports that all tiles are placed, which takes in statuses already
 * restored from a save. After that, SetStatus changes each tile and moves its position between the
 * sets. The edges of the fog and of the view are worked out from those sets each time they are
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Quadrants;
using UniRx;

namespace RALVALOR.Core.Models.Tiles.Exploration
{
    public class TileExplorationService : ITileExplorationService
    {
        /// <summary>
        /// One set per distinct status. The alias names share these values, so they map onto the
        /// same three keys.
        /// </summary>
        private readonly Dictionary<TileExplorationStatus, HashSet<Position>> _positions = new()
        {
            [TileExplorationStatus.Hidden] = new HashSet<Position>(),
            [TileExplorationStatus.Explored] = new HashSet<Position>(),
            [TileExplorationStatus.Visible] = new HashSet<Position>()
        };

        private readonly HashSet<Position> _allPositions = new();
        /// <summary>
        /// A reactive property gives its current value to each new subscriber. Subscribing after
        /// the tiles are ready therefore signals at once, while subscribing before signals once,
        /// when they become ready.
        /// </summary>
        private readonly ReactiveProperty<bool> _ready = new(false);
        private readonly Subject<ExplorationStatusChangedResult> _positionExplored = new();
        private readonly ITileService _tileService;

        public TileExplorationService(ITileService tileService)
        {
            _tileService = tileService;
            tileService.OnAllTilesPlacedAObservable().Subscribe(_ => Initialize());
        }

        public IReadOnlyCollection<Position> AllPositions => _allPositions;

        public IReadOnlyCollection<Position> HiddenPositions => _positions[TileExplorationStatus.Hidden];

        public IReadOnlyCollection<Position> ExploredPositions => _positions[TileExplorationStatus.Explored];

        public IReadOnlyCollection<Position> VisiblePositions => _positions[TileExplorationStatus.Visible];

        /// <summary>
        /// A hidden position counts if at least one of its neighbours on the map is explored or
        /// visible.
        /// </summary>
        public ISet<Position> HiddenPositionsNextToExploredOrVisible =>
            NextTo(HiddenPositions, position => !HiddenPositions.Contains(position));

        /// <summary>
        /// A new set is built on every read, with one neighbour check for each position that is not
        /// visible.
        /// </summary>
        public ISet<Position> HiddenOrExploredPositionsNextToVisible =>
            NextTo(_allPositions.Where(position => !VisiblePositions.Contains(position)), VisiblePositions.Contains);

        public IObservable<Unit> OnExplorationReadyAsObservable()
        {
            return _ready.Where(ready => ready).AsUnitObservable();
        }

        public IObservable<ExplorationStatusChangedResult> OnPositionExploredAsObservable()
        {
            return _positionExplored;
        }

        public void SetStatus(IEnumerable<Position> positions, TileExplorationStatus status, bool animateUncover = false)
        {
            foreach (Position position in positions)
            {
                // Every tile from the tile service must be an AbstractTile for the cast to
                // succeed.
                var tile = (AbstractTile)_tileService.Get(position);
                // Tiles that already have the status are skipped: no set changes and no event.
                if (tile.ExplorationState.Change(status) is not { } from)
                {
                    continue;
                }

                _positions[from].Remove(position);
                _positions[status].Add(position);
                _positionExplored.OnNext(new ExplorationStatusChangedResult(position, from, status, animateUncover));
            }
        }

        public void Reveal(QuadrantId quadrantId)
        {
            // The positions are collected into a list before any status changes. Revealed has the
            // same value as Visible.
            SetStatus(_tileService.Tiles.Where(tile => tile.QuadrantId == quadrantId).Select(tile => tile.Position).ToList(),
                TileExplorationStatus.Revealed);
        }

        private void Initialize()
        {
            foreach (ITile tile in _tileService.Tiles)
            {
                _allPositions.Add(tile.Position);
                // Each position goes into the set for the status the tile has at this moment.
                _positions[tile.Exploration.Status].Add(tile.Position);
            }

            _ready.Value = true;
        }

        private ISet<Position> NextTo(IEnumerable<Position> positions, Func<Position, bool> neighbourTest)
        {
            // Neighbours that are not on the map never count.
            return positions.Where(position => position.NeighbouringPositions.Any(neighbour => _allPositions.Contains(neighbour) && neighbourTest(neighbour)))
                .ToHashSet();
        }
    }
}
