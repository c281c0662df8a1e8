using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Caravan;

namespace RALVALOR.Core.Models.Light
{
    public class LightService : ILightService
    {
        public IEnumerable<(IBuilding Building, int LightIntensity)> FindBuildingsLightEmittingOn(Position position)
        {
            throw new NotImplementedException("waits for: the buildings with their fires and positions (issue 12)");
        }

        public IEnumerable<(Agent Agent, int LightIntensity)> FindAgentsLightEmittingOn(Position position)
        {
            throw new NotImplementedException("waits for: the agents carrying torches and their positions (issue 11)");
        }

        public IEnumerable<(ICaravan Caravan, int LightIntensity)> FindCaravansLightEmittingOn(Position position)
        {
            throw new NotImplementedException("waits for: the caravans and their positions (issue 13)");
        }
    }
}
