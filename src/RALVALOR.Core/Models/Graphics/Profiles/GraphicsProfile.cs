/*
 * Stores one serialized look of the world, which EffectiveGraphicsProfile.Apply copies into the
 * values that the views follow.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Graphics.Profiles.Tiles;
using RALVALOR.Core.Models.Graphics.Profiles.Trees;
using RALVALOR.Core.Models.Graphics.Profiles.Volumes;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    /// <summary>
    /// A look of the world: fog-of-war colors, light, wind, post-processing volumes, tiles and trees.
    /// </summary>
    [Serializable]
    public class GraphicsProfile
    {
        [SerializeField] private Color fogOfWarHiddenColor;
        [SerializeField] private Color fogOfWarExploredColor;
        [SerializeField] private Color ambientColor;
        /// <summary>
        /// Sunlight defaults to white.
        /// </summary>
        [SerializeField] private Color sunlightColor = Color.white;
        /// <summary>
        /// Apply multiplies this value by the time of day's light intensity: 0.5 with an intensity
        /// of 2 gives 1. The default of 1 passes the time of day's intensity through unchanged.
        /// </summary>
        [SerializeField] private float sunlightIntensity = 1f;
        /// <summary>
        /// The default is 0, which means no wind.
        /// </summary>
        [SerializeField] private float windStrength;
        /// <summary>
        /// When the profile is applied, a volume missing from this list gets weight 0. If a volume
        /// is listed twice, only its first entry counts.
        /// </summary>
        [SerializeField] private List<VolumeWeight> volumes = new();
        [SerializeField] private TilesGraphicsChange tiles = new();
        [SerializeField] private TreesGraphicsChange trees = new();

        public Color FogOfWarHiddenColor => fogOfWarHiddenColor;

        public Color FogOfWarExploredColor => fogOfWarExploredColor;

        public Color AmbientColor => ambientColor;

        public Color SunlightColor => sunlightColor;

        public float SunlightIntensity => sunlightIntensity;

        public float WindStrength => windStrength;

        public IReadOnlyList<VolumeWeight> Volumes => volumes;

        public TilesGraphicsChange Tiles => tiles;

        public TreesGraphicsChange Trees => trees;
    }
}
