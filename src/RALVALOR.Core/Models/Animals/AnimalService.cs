using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Core.Models.Animals
{
    /// <summary>
    /// Keeps the animals of the map: each stands for a while, then walks a step to a random neighbouring tile.
    /// Depleted animals are gone.
    /// </summary>
    public class AnimalService : IAnimalService
    {
        public const int StandDurationInTicks = 40;

        public const int StepDurationInTicks = 20;

        private readonly List<Antelope> _animals = new();
        private readonly Dictionary<Antelope, int> _standingTicks = new();
        private readonly Subject<IAnimal> _spawned = new();
        private int _nextId = 1;

        public IEnumerable<IAnimal> Animals => _animals;

        public IAnimal Spawn(Position position)
        {
            var antelope = new Antelope(_nextId++, position, VisibilityStatus.Visible);
            antelope.Animate(AnimalAnimation.Stand);
            _animals.Add(antelope);
            _standingTicks[antelope] = 0;
            _spawned.OnNext(antelope);
            return antelope;
        }

        public void DoTick()
        {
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

                if (++_standingTicks[animal] < StandDurationInTicks)
                {
                    animal.Animate(AnimalAnimation.Stand);
                    continue;
                }

                _standingTicks[animal] = 0;
                Position to = animal.CurrentPosition.NeighbouringPositions.TakeRandomOne();
                animal.Animate(AnimalAnimation.Walk);
                animal.Move(new Movement(animal.CurrentPosition, to, StepDurationInTicks));
            }
        }

        public IObservable<IAnimal> OnAnimalSpawnedAsObservable() => _spawned;
    }
}
