/*
 * Water tentacle: adds a callback to the base animation that drops the agent vertically partway
 * through retraction, and selects the "Water" sound switch.
 */
namespace RALVALOR.Game.Entities.Death.Types {
    using DG.Tweening;
    using UnityEngine;

    public class WaterDeathTentacleEntity : DeathTentacleEntity {
        [Header("Water tentacle")]
        [SerializeField] private float retractionYOffsetTime = 0.5f;
        [SerializeField] private float agentYOffset = -0.75f;
        [SerializeField] private float agentYOffsetTime = 0.3f;

        protected override void ModifyAnimationSequence(Sequence sequence) {
            // Extension duration plus a fraction of retraction. With extend 0.5, retract 1 and
            // 0.5, the callback fires at 0.5 + 1 × 0.5 = 1.0, halfway through retraction.
            float yOffsetTime = tentacleExtendSpeed + tentacleRetractSpeed * retractionYOffsetTime;
            sequence.InsertCallback(
                yOffsetTime,
                () => AgentEntity.ForceYOffset(agentYOffset, agentYOffsetTime));
        }
        
        protected override string FabricSwitchValue => "Water";
    }
}
