using System;
using System.Collections.Generic;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Journeys
{
    public class JourneyExplorers : IJourneyExplorers
    {
        private const string WaitsForAgents = "waits for: the agents' fear, discontent, needs and death (issue 11)";
        private const string WaitsForRegistration = "waits for: IRegistration<T>.Registrants and its change event (issue 12)";

        public JourneyExplorers(IRegistration<Agent> registration)
        {
            Registration = registration;
        }

        public IRegistration<Agent> Registration { get; }

        public IReadOnlyList<Agent> Agents => throw new NotImplementedException(WaitsForRegistration);

        public int Count => Agents.Count;

        public float? Fear => throw new NotImplementedException(WaitsForAgents);

        public float? Discontent => throw new NotImplementedException(WaitsForAgents);

        public IModifications FearModifications => throw new NotImplementedException(WaitsForAgents);

        public IModifications DiscontentModifications => throw new NotImplementedException(WaitsForAgents);

        public float? GetNeed(NeedType needType)
        {
            throw new NotImplementedException(WaitsForAgents);
        }

        public void ChangeFear(float amount)
        {
            throw new NotImplementedException(WaitsForAgents);
        }

        public void ChangeDiscontent(float amount)
        {
            throw new NotImplementedException(WaitsForAgents);
        }

        /// <summary>
        /// One of the explorers, drawn at random, dies.
        /// </summary>
        public void LoseRandomExplorer()
        {
            throw new NotImplementedException(WaitsForAgents);
        }

        /// <summary>
        /// Assigns the member as explorer, in place of the other one if given.
        /// </summary>
        public void Add(Agent agent, Agent agentToReplace)
        {
            throw new NotImplementedException("waits for: Agent.AssignToBuilding and UnassignFromBuilding (issues 11, 12)");
        }

        public IObservable<IJourneyExplorers> OnChangedAsObservable()
        {
            throw new NotImplementedException(WaitsForRegistration);
        }
    }
}
