using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.TileDecorations
{
    /// <summary>
    /// The decorations of a kind of tile: the share of its tiles that get one, the decorations drawn from, and the
    /// tint of a decoration under water.
    /// </summary>
    [Serializable]
    public class TileTypeDecorationGraphicsSettings
    {
        [SerializeField] private float chance;
        [SerializeField] private List<DecorationType> types = new();
        [SerializeField] private Color underwaterDecorationColorTint = Color.white;

        public float Chance => chance;

        public IReadOnlyList<DecorationType> Types => types;

        public Color UnderwaterDecorationColorTint => underwaterDecorationColorTint;
    }
}
