/*
 * Gives the tribe's factions and looks one up by its type.
 */
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Factions
{
    public interface IFactionService
    {
        IEnumerable<IFaction> Factions { get; }

        IFaction GetFaction(FactionType type);
    }
}
