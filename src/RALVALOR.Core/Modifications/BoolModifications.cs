/*
 * A boolean switch built on the modification list: it is enabled while it holds any modification,
 * and Enable adds at most one per id.
 */
using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Core.Modifications
{
    public class BoolModifications : ModificationCollection, IBoolModifications
    {
        public bool IsEnabled => this.Any();

        public void Enable(object id)
        {
            if (!FindAllById(id).Any())
            {
                // The entry has no name and the value 1; Remove with the same id from the base
                // class turns that source off again.
                Add(new Modification(id, null, 1));
            }
        }

        public IEnumerable<Modification> FindAllById(object id)
        {
            return this.Where(modification => Equals(modification.Id, id));
        }
    }
}
