/*
 * Shadow tentacle: keeps the base animation unchanged and selects the "Shadow" sound switch.
 */
namespace RALVALOR.Game.Entities.Death.Types {
    using DG.Tweening;

    public class ShadowDeathTentacleEntity : DeathTentacleEntity {
        protected override void ModifyAnimationSequence(Sequence sequence) { }

        protected override string FabricSwitchValue => "Shadow";
    }
}
