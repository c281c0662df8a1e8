using RALVALOR.Core.Localization;

namespace RALVALOR.Core.BehaviourTree
{
    public enum BehaviourStep
    {
        OnLocustHiveAttack
    }

    public static class BehaviourStepExtensions
    {
        public static LocaKey ToNameLocaKey(this BehaviourStep value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"behaviour-step.{value}.name");
        }
    }
}
