using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Caravan;

namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// The lights of the map: what lights a position, and how much.
    /// </summary>
    public interface ILightService
    {
        IEnumerable<(IBuilding Building, int LightIntensity)> FindBuildingsLightEmittingOn(Position position);

        IEnumerable<(Agent Agent, int LightIntensity)> FindAgentsLightEmittingOn(Position position);

        IEnumerable<(ICaravan Caravan, int LightIntensity)> FindCaravansLightEmittingOn(Position position);
    }
}
