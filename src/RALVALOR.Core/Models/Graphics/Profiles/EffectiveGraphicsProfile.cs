using RALVALOR.Core.Models.Graphics.Profiles.Tiles;
using RALVALOR.Core.Models.Graphics.Profiles.Trees;
using RALVALOR.Core.Models.Graphics.Profiles.Volumes;
using System.Linq;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    /// <summary>
    /// The look of the world now: the values of the profile in effect, which the views follow.
    /// </summary>
    public class EffectiveGraphicsProfile
    {
        public FogOfWarGraphics FogOfWar { get; } = new();

        public EnvironmentLightingGraphics EnvironmentLighting { get; } = new();

        public SunlightGraphics Sunlight { get; } = new();

        public WindGraphics Wind { get; } = new();

        public VolumesGraphics Volumes { get; } = new();

        public TilesGraphics Tiles { get; } = new();

        public TreesGraphics Trees { get; } = new();

        /// <summary>
        /// Takes the profile's values, its sunlight as strong as the time of day's light intensity lets it.
        /// </summary>
        internal void Apply(GraphicsProfile profile, int sunlight)
        {
            FogOfWar.HiddenColor.Value = profile.FogOfWarHiddenColor;
            FogOfWar.ExploredColor.Value = profile.FogOfWarExploredColor;
            EnvironmentLighting.AmbientColor.Value = profile.AmbientColor;
            Sunlight.Intensity.Value = profile.SunlightIntensity * sunlight;
            Sunlight.Color.Value = profile.SunlightColor;
            Wind.Strength.Value = profile.WindStrength;
            foreach (VolumeId volumeId in Enums.GetValues<VolumeId>())
            {
                Volumes.GetFor(volumeId).Weight.Value = profile.Volumes.FirstOrDefault(volume => volume.Volume == volumeId)?.Weight ?? 0f;
            }

            Tiles.Change.Value = profile.Tiles;
            Trees.Change.Value = profile.Trees;
        }
    }
}
