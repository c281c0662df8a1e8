/*
 * A building that exposes its beds as a registration of agents, up to a capacity.
 */
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings.Registrations;

namespace RALVALOR.Core.Models.Buildings
{
    public interface IBedsBuilding : IBuilding
    {
        IRegistration<Agent> Beds { get; }
    }
}
