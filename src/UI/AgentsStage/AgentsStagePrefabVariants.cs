/*
 * Maps each background that shows agents to its agents stage prefab, which is set on the
 * serialized fields in the Unity inspector. The extension method lets a BackgroundId look its
 * prefab up in a given set of variants, and any background without a case is rejected with an
 * exception.
 */
using System;
using RALVALOR.Core.Models.Backgrounds;
using UnityEngine;

namespace RALVALOR.Game.UI.AgentsStage
{
    /// <summary>
    /// The agents stage prefab of each background that shows the agents.
    /// </summary>
    [Serializable]
    public class AgentsStagePrefabVariants
    {
        [SerializeField] private GameObject home;
        [SerializeField] private GameObject outskirts;
        [SerializeField] private GameObject forest;
        [SerializeField] private GameObject inTheDark;

        public GameObject Get(BackgroundId backgroundId)
        {
            // Any BackgroundId other than the four listed throws ArgumentOutOfRangeException
            // instead of returning null.
            return backgroundId switch
            {
                BackgroundId.Home => home,
                BackgroundId.Outskirts => outskirts,
                BackgroundId.Forest => forest,
                BackgroundId.InTheDark => inTheDark,
                _ => throw new ArgumentOutOfRangeException(nameof(backgroundId), backgroundId, "The background shows no agents.")
            };
        }
    }

    public static class AgentsStageBackgroundIdExtensions
    {
        public static GameObject GetAgentsStagePrefab(this BackgroundId backgroundId, AgentsStagePrefabVariants prefabVariants)
        {
            // Only forwards to Get, so it throws for the same backgrounds.
            return prefabVariants.Get(backgroundId);
        }
    }
}
