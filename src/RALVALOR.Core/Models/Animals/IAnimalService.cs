using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Animals
{
    public interface IAnimalService
    {
        IEnumerable<IAnimal> Animals { get; }

        IAnimal Spawn(Position position);

        IObservable<IAnimal> OnAnimalSpawnedAsObservable();
    }
}
