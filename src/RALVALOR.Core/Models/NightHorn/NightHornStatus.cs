/*
 * The two states the night horn can be in.
 */
namespace RALVALOR.Core.Models.NightHorn
{
    public enum NightHornStatus
    {
        On,
        Off,
    }
}
