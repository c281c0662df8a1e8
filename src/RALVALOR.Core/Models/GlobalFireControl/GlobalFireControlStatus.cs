/*
 * The two positions of the switch for all fires.
 */
namespace RALVALOR.Core.Models.GlobalFireControl
{
    public enum GlobalFireControlStatus
    {
        Enabled,
        Disabled
    }
}
