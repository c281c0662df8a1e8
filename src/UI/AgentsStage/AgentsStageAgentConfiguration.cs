/*
 * Immutable pair of a position vector and a scale vector. Both are set once in the constructor and
 * can only be read afterwards.
 */
using UnityEngine;

namespace RALVALOR.Game.UI.AgentsStage
{
    public class AgentsStageAgentConfiguration
    {
        public AgentsStageAgentConfiguration(Vector3 position, Vector3 scale)
        {
            Position = position;
            Scale = scale;
        }

        public Vector3 Position { get; }

        public Vector3 Scale { get; }
    }
}
