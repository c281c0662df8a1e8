/*
 * Creates one VolumeGraphics for each VolumeId up front, so GetFor finds an entry for every
 * defined value. A value outside the enum throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Graphics.Profiles.Volumes
{
    public class VolumesGraphics
    {
        private readonly Dictionary<VolumeId, VolumeGraphics> _volumes = Enums.GetValues<VolumeId>().ToDictionary(id => id, _ => new VolumeGraphics());

        public VolumeGraphics GetFor(VolumeId volumeId)
        {
            return _volumes[volumeId];
        }
    }
}
