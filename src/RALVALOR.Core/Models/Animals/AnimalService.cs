/*
 * Spawns animals, advances them tick by tick and saves their positions. Each tick first drops
 * depleted animals, then lets moving ones keep going and counts idle ticks for the rest. After
 * StandDurationInTicks idle ticks, an animal walks to a random neighbouring tile. Only positions
 * are saved, so loading spawns new animals with fresh ids and reset counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Core.Models.Animals
{
    /// <summary>
    /// Keeps the animals of the map: each stands for a while, then walks a step to a random neighbouring tile,
    /// as slowly as the tile's movement costs say. Depleted animals are gone.
    /// </summary>
    public class AnimalService : IAnimalService, ITimeDependent, IPersistentService
    {
        public const int StandDurationInTicks = 40;

        private readonly ITileService _tileService;
        private readonly List<Antelope> _animals = new();
        /// <summary>
        /// Holds each animal's idle ticks since it last started walking; Spawn gives every animal
        /// in the list an entry.
        /// </summary>
        private readonly Dictionary<Antelope, int> _standingTicks = new();
        private readonly Subject<IAnimal> _spawned = new();
        private int _nextId = 1;

        public AnimalService(ITileService tileService)
        {
            _tileService = tileService;
        }

        /// <summary>
        /// Returns a copy without depleted animals, so callers may keep it while ticks remove
        /// animals.
        /// </summary>
        public IEnumerable<IAnimal> Animals => _animals.Where(animal => !animal.IsDepleted).ToList();

        public IAnimal Spawn(Position position)
        {
            var antelope = new Antelope(_nextId++, position, VisibilityStatus.Visible);
            antelope.Animate(AnimalAnimation.Stand);
            _animals.Add(antelope);
            _standingTicks[antelope] = 0;
            _spawned.OnNext(antelope);
            return antelope;
        }

        public void DoTick(Tick tick)
        {
            // ToList takes a copy first, since removing from the list being iterated would throw.
            foreach (Antelope gone in _animals.Where(animal => animal.IsDepleted).ToList())
            {
                _animals.Remove(gone);
                _standingTicks.Remove(gone);
            }

            foreach (Antelope animal in _animals)
            {
                animal.ContinueMovement();
                if (animal.CurrentMovement != null)
                {
                    continue;
                }

                // The counter still rises while the tile is missing, so once the tile exists again
                // the animal walks at once; an animal that has stopped walks on its 40th idle
                // tick.
                if (++_standingTicks[animal] < StandDurationInTicks || !_tileService.Exists(animal.CurrentPosition))
                {
                    animal.Animate(AnimalAnimation.Stand);
                    continue;
                }

                _standingTicks[animal] = 0;
                ITile tile = _tileService.Get(animal.CurrentPosition);
                Position to = tile.NeighbouringTilesExclusive.TakeRandomOne().Position;
                animal.Animate(AnimalAnimation.Walk);
                // The step lasts the tile's move-away cost rounded up, so 1.2 ticks gives 2.
                animal.Move(new Movement(animal.CurrentPosition, to, (int)Math.Ceiling(tile.MovementCosts.MoveAwayFromTicks)));
            }
        }

        public void WriteTo(GameData gameData)
        {
            // Positions are flattened into Q, R pairs, so two animals give four numbers.
            gameData.tribe.animals = _animals.SelectMany(animal => new[] { animal.CurrentPosition.Q, animal.CurrentPosition.R })
                .ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            List<int> positions = gameData.tribe.animals;
            // Reads the numbers in pairs and ignores a trailing odd one; each spawn also notifies
            // subscribers.
            for (int i = 0; i + 1 < positions.Count; i += 2)
            {
                Spawn(new Position(positions[i], positions[i + 1]));
            }
        }

        public IObservable<IAnimal> OnAnimalSpawnedAsObservable() => _spawned;
    }
}
