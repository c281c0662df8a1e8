using System;

namespace RALVALOR.Core.Models.Animals
{
    public interface IAnimalService
    {
        IAnimal Spawn(Position position);

        IObservable<IAnimal> OnAnimalSpawnedAsObservable();
    }
}
