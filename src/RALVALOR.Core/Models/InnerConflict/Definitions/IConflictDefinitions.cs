/*
 * Read-only conflict definitions; their order fixes saved conflicts' indices.
 */
using System.Collections.Generic;

namespace RALVALOR.Core.Models.InnerConflict.Definitions
{
    public interface IConflictDefinitions
    {
        IReadOnlyList<ConflictDefinition> Definitions { get; }
    }
}
