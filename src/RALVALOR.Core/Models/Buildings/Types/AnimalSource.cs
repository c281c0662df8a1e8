using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Animals;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The animals in the area: the hunters go where the nearest stands, and a round of production depletes one that
    /// a hunter at work stands by.
    /// </summary>
    public class AnimalSource : IProductionSource
    {
        private readonly IAnimalService _animalService;

        public AnimalSource(IAnimalService animalService)
        {
            _animalService = animalService;
        }

        public Position WorkPlaceOf(Agent agent, IReadOnlyList<Position> area)
        {
            return _animalService.Animals.Select(animal => animal.CurrentPosition).Where(area.Contains)
                .OrderBy(position => position.DistanceTo(agent.CurrentPosition)).FirstOrDefault();
        }

        public void Work(Agent agent)
        {
        }

        public bool Take(IReadOnlyList<Agent> atWork)
        {
            IAnimal hunted = _animalService.Animals.FirstOrDefault(animal =>
                atWork.Any(hunter => hunter.CurrentPosition == animal.CurrentPosition));
            hunted?.Deplete();
            return hunted != null;
        }
    }
}
