using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Util.Randomness.RandomNameGenerator
{
    /// <summary>
    /// The names the tribe's members are given.
    /// </summary>
    [Serializable]
    public class NameList
    {
        [SerializeField] private List<string> names = new();

        public IReadOnlyList<string> Names => names;
    }
}
