/*
 * A contract for anything that can be focused through one parameterless Focus call.
 */
namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    public interface IFocusable
    {
        void Focus();
    }
}
