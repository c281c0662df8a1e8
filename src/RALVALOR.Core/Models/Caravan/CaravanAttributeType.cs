/*
 * An enumeration of caravan attribute types that declares no members.
 */
namespace RALVALOR.Core.Models.Caravan
{
    public enum CaravanAttributeType
    {

    }
}
