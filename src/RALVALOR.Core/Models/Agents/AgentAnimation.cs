using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// The animations of an agent; the name of a value is the name of its bool parameter in the agent's animator.
    /// </summary>
    public enum AgentAnimation
    {
        Idle,
        Stand,
        Walk
    }

    public static class AgentAnimationExtensions
    {
        public static int ToAnimatorHash(this AgentAnimation value)
        {
            return Animator.StringToHash(value.ToString());
        }

        public static bool IsWalkAnimation(this AgentAnimation value)
        {
            return value == AgentAnimation.Walk;
        }
    }
}
