using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Agents
{
    public interface IAgentService
    {
        /// <summary>
        /// The members in the world (not away on a caravan).
        /// </summary>
        IReadOnlyReactiveCollection<Agent> ActiveAgents { get; }

        IReadOnlyList<Agent> ActiveAgentsSnapshot { get; }

        /// <summary>
        /// All living members of the tribe.
        /// </summary>
        IReadOnlyReactiveCollection<Agent> AliveAgents { get; }

        /// <summary>
        /// The active members that can leave the tribe without breaking off what they do.
        /// </summary>
        IEnumerable<Agent> SafeAgentsToDisappear { get; }

        bool Exists(int id);

        Optional<Agent> FindById(int id);

        /// <summary>
        /// A new member with a generated name joins the tribe at the position once the changes are committed.
        /// </summary>
        void SpawnAgent(Position position, QuadrantId quadrantId);

        /// <summary>
        /// The tribe a run starts with joins at the position (as many members as the balancing says).
        /// </summary>
        void SpawnStartingTribe(Position position, QuadrantId quadrantId);

        /// <summary>
        /// Carries out the spawns asked for since the last commit.
        /// </summary>
        void Commit();

        void LetRandomAgentDisappear(DisappearingReason reason);

        /// <summary>
        /// A member leaves the world for a while (with a caravan); it stays part of the tribe.
        /// </summary>
        void SendAway(Agent agent);

        /// <summary>
        /// A member that was away comes back into the world at the position.
        /// </summary>
        void Reappear(Agent agent, Position position);

        /// <summary>
        /// The number of active members now, then each new one.
        /// </summary>
        IObservable<int> OnAgentCountChangedAsObservable();

        /// <summary>
        /// The number of active members in the quadrant now, then each new one.
        /// </summary>
        IObservable<int> OnAgentCountChangedAsObservable(QuadrantId quadrantId);

        IObservable<Agent> OnAgentFocusedAsObservable();

        IObservable<Agent> OnAgentSpawnedAsObservable();

        IObservable<(Agent Agent, Position Position)> OnAgentReappearedAsObservable();
    }
}
