/*
 * Holds a Unity-serialized list of conflict definitions and exposes it read-only; the service
 * builds one conflict per entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.InnerConflict.Definitions
{
    [Serializable]
    public class ConflictDefinitions : IConflictDefinitions
    {
        [SerializeField] private List<ConflictDefinition> definitions = new();

        public IReadOnlyList<ConflictDefinition> Definitions => definitions;
    }
}
