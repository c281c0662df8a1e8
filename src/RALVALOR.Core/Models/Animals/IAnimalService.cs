using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Animals
{
    public interface IAnimalService
    {
        /// <summary>
        /// The animals of the map that are not gone.
        /// </summary>
        IEnumerable<IAnimal> Animals { get; }

        IAnimal Spawn(Position position);

        IObservable<IAnimal> OnAnimalSpawnedAsObservable();
    }
}
