using System.Collections.Generic;

namespace RALVALOR.Core.Modifications
{
    /// <summary>
    /// What a modified subject is (its type, its quadrant, ...): the conditions of modifications are matched against it.
    /// </summary>
    public class ModificationsContext
    {
        private readonly HashSet<object> _tags;

        public ModificationsContext(params object[] tags)
        {
            _tags = new HashSet<object>(tags);
        }

        public bool Contains(object tag)
        {
            return _tags.Contains(tag);
        }
    }
}
