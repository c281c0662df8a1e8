using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// Where and how the agent's figure stood in the world when the game was saved, so that a loaded game shows it
    /// the same way.
    /// </summary>
    public class AgentEntityData
    {
        /// <summary>
        /// The figure's offset from the center of the agent's tile.
        /// </summary>
        public Vector3 GridPositionOffset { get; set; }

        /// <summary>
        /// Saved with ForceWalkDestination, so that a loaded figure can go on with its forced walk.
        /// </summary>
        public bool IsForcedToWalk { get; set; }

        public Vector3 ForceWalkDestination { get; set; }

        /// <summary>
        /// 1 facing right, -1 facing left.
        /// </summary>
        public float FacingDirection { get; set; } = 1f;

        /// <summary>
        /// How far the current animation has played, from 0 to 1.
        /// </summary>
        public float AnimationProgress { get; set; }
    }
}
