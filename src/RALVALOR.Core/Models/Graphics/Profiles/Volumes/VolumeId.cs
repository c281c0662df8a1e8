/*
 * Names the post-processing volumes that a profile can weigh.
 */
namespace RALVALOR.Core.Models.Graphics.Profiles.Volumes
{
    public enum VolumeId
    {
        Day,
        Night,
        Eclipse,
        Plague,
        Cataclysm,
    }
}
