/*
 * Exposes the profile values in effect, which the views follow.
 */
using RALVALOR.Core.Models.Graphics.Profiles;

namespace RALVALOR.Core.Models.Graphics
{
    public interface IGraphicsProfilesService
    {
        EffectiveGraphicsProfile EffectiveProfile { get; }
    }
}
