/*
 * Read-only view of a tutorial: its steps, in the order they are played.
 */
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Tutorials.Definitions
{
    public interface ITutorialDefinition
    {
        IReadOnlyList<TutorialStepDefinition> Steps { get; }
    }
}
