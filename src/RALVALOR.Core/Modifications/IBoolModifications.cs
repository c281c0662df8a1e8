using System.Collections.Generic;

namespace RALVALOR.Core.Modifications
{
    /// <summary>
    /// A switch that is on while any source enables it.
    /// </summary>
    public interface IBoolModifications : IModifications
    {
        bool IsEnabled { get; }

        void Enable(object id);

        IEnumerable<Modification> FindAllById(object id);
    }
}
