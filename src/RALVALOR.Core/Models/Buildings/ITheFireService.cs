using RALVALOR.Core.Models.Buildings.Types;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// Gives access to the tribe's central fire to whoever needs it.
    /// </summary>
    public interface ITheFireService
    {
        /// <summary>
        /// The tribe's central fire.
        /// </summary>
        TheFire TheFire { get; }
    }
}
