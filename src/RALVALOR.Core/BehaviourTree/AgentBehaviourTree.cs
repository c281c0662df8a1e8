using System;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Util.Randomness;

namespace RALVALOR.Core.BehaviourTree
{
    /// <summary>
    /// Drives the members tick by tick: their needs run low over time; a member whose need runs low goes to satisfy
    /// it until it is fully met, otherwise it works where it is assigned or idles. Members that panic or riot run
    /// about until that ends.
    /// </summary>
    public class AgentBehaviourTree
    {
        /// <summary>
        /// Every this many ticks each enabled need that is not being satisfied falls by one.
        /// </summary>
        public const int NeedDecreaseIntervalInTicks = 240;

        /// <summary>
        /// Every this many ticks the need being satisfied rises by one.
        /// </summary>
        public const int NeedSatisfactionIntervalInTicks = 20;

        public const int StepDurationInTicks = 10;

        private long _tick;

        public void DoTick(IAgentService agentService)
        {
            _tick++;
            foreach (Agent agent in agentService.ActiveAgentsSnapshot)
            {
                DoTick(agent);
            }
        }

        private void DoTick(Agent agent)
        {
            agent.ContinueMovement();
            agent.Fear.DoTick();
            UpdateNeeds(agent);
            agent.ChangeBehaviourType(ChooseBehaviour(agent));
            if (agent.CurrentBehaviourType is BehaviourType.Panicking or BehaviourType.Rioting)
            {
                RunAbout(agent);
            }
        }

        private void UpdateNeeds(Agent agent)
        {
            foreach (Need need in agent.Needs.GetEnabledNeeds())
            {
                if (agent.CurrentBehaviourType == need.Type.ToBehaviourType())
                {
                    if (_tick % NeedSatisfactionIntervalInTicks == 0)
                    {
                        need.Set(need.Value + 1);
                    }
                }
                else if (_tick % NeedDecreaseIntervalInTicks == 0)
                {
                    need.Set(need.Value - 1);
                }
            }
        }

        private static BehaviourType ChooseBehaviour(Agent agent)
        {
            if (agent.CurrentBehaviourCannotBeInterrupted)
            {
                return agent.CurrentBehaviourType;
            }

            Need satisfying = agent.Needs.GetEnabledNeeds()
                .FirstOrDefault(need => need.Type.ToBehaviourType() == agent.CurrentBehaviourType);
            if (satisfying is { IsFullySatisfied: false })
            {
                return agent.CurrentBehaviourType;
            }

            Need lowest = agent.Needs.GetEnabledNeeds().Where(need => need.Value < 0).OrderBy(need => need.Value)
                .FirstOrDefault();
            if (lowest != null)
            {
                return lowest.Type.ToBehaviourType();
            }

            if (!agent.IsAssignedToABuilding)
            {
                return BehaviourType.Idle;
            }

            return agent.AssignmentType == AgentBuildingAssignmentType.Explorer
                ? BehaviourType.ExplorerPlatform
                : ToWorkBehaviour(agent.AssignedBuilding.Value);
        }

        private static BehaviourType ToWorkBehaviour(IBuilding building)
        {
            throw new NotImplementedException("waits for: IBuilding.Type (issue 12)");
        }

        /// <summary>
        /// Starts a step to a random neighbouring tile once the last one is done.
        /// </summary>
        private static void RunAbout(Agent agent)
        {
            if (agent.CurrentMovement == null)
            {
                Position to = agent.CurrentPosition.NeighbouringPositions.TakeRandomOne();
                agent.Move(new Movement(agent.CurrentPosition, to, StepDurationInTicks));
            }
        }
    }
}
