/*
 * At Awake, sets each child agent's Animator bool named after the stage's configured animation and
 * removes its AgentEntity component. It then applies the stage's ambient colour to the scene.
 */
using RALVALOR.Game.Entities;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;

namespace RALVALOR.Game.UI.AgentsStage
{
    public class AgentStageTestScene : MonoBehaviour
    {
        private void Awake()
        {
            var agentsStage = GetComponentInChildren<AgentsStageView>();
            var agentEntities = GetComponentsInChildren<AgentEntity>();
            foreach (var agentEntity in agentEntities)
            {
                var animator = agentEntity.GetComponentInChildren<Animator>();
                animator.SetBool(agentsStage.AgentAnimation.ToString(), true);
                // Only the AgentEntity component is destroyed, not its GameObject, so the animated
                // model stays in the scene.
                Destroy(agentEntity);
            }
            RenderSettings.ambientLight = agentsStage.EnvironmentLightingAmbientColor;
        }
    }
}
