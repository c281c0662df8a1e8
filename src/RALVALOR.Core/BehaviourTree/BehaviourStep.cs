using System.Collections.Generic;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.BehaviourTree
{
    /// <summary>
    /// A step of a behaviour that the world shows; None while the subject is in no such step.
    /// </summary>
    public enum BehaviourStep
    {
        None,
        OnLocustHiveAttack
    }

    public static class BehaviourStepExtensions
    {
        /// <summary>
        /// The steps that the subject makes a sound of its own for. The Fabric project has none for a step yet.
        /// </summary>
        private static readonly IReadOnlyDictionary<BehaviourStep, FabricEventName> Sounds =
            new Dictionary<BehaviourStep, FabricEventName>();

        public static LocaKey ToNameLocaKey(this BehaviourStep value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"behaviour-step.{value}.name");
        }

        /// <summary>
        /// The sound the subject makes when it enters the step, if it makes one.
        /// </summary>
        public static FabricEventName? ToFabricEventName(this BehaviourStep value)
        {
            return Sounds.TryGetValue(value, out FabricEventName eventName) ? eventName : null;
        }
    }
}
