/*
 * Read-only source of the starting option definitions the choice service offers.
 */
using System.Collections.Generic;

namespace RALVALOR.Core.Models.StartingChoices.Options
{
    public interface IStartingChoiceOptionDefinitions
    {
        IReadOnlyList<IStartingChoiceOptionDefinition> Definitions { get; }
    }
}
