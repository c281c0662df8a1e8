/*
 * A building that exposes its workers as a registration of agents, up to a capacity.
 */
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings.Registrations;

namespace RALVALOR.Core.Models.Buildings
{
    public interface IWorkersBuilding : IBuilding
    {
        IRegistration<Agent> Workers { get; }
    }
}
