using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Modifications
{
    /// <summary>
    /// One change of a value by a source (a perk, an upgrade, ...). A modification with a condition applies only
    /// where the context holds that condition (a building type, a quadrant, ...).
    /// </summary>
    public class Modification
    {
        public Modification(object id, LocaKey name, float value, object condition = null)
        {
            Id = id;
            Name = name;
            Value = value;
            Condition = condition;
        }

        public object Id { get; }

        /// <summary>
        /// The name of the source, shown in the tooltips (the id's name when there is none).
        /// </summary>
        public LocaKey Name { get; }

        public float Value { get; }

        public object Condition { get; }

        public bool Matches(ModificationsContext context)
        {
            return Condition == null || (context != null && context.Contains(Condition));
        }
    }
}
