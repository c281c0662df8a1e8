using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Monument
{
    /// <summary>
    /// Where a part of the monument lies relative to the part it belongs to.
    /// </summary>
    [Serializable]
    public class MonumentOffset
    {
        [SerializeField] private int q;
        [SerializeField] private int r;

        public Position From(Position origin)
        {
            return new Position(origin.Q + q, origin.R + r);
        }
    }
}
