using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles.Tiles
{
    /// <summary>
    /// The color added to the tiles under a profile, and how they change to it.
    /// </summary>
    [Serializable]
    public class TilesGraphicsChange
    {
        [SerializeField] private GraphicsChangeMode changeMode;
        [SerializeField] private Color color = Color.white;
        [SerializeField] private float fade;
        [SerializeField] private float contrast;

        public GraphicsChangeMode ChangeMode => changeMode;

        public Color Color => color;

        public float Fade => fade;

        public float Contrast => contrast;
    }
}
