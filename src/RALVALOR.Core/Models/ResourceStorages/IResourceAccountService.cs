using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// The resource accounts: one per quadrant; the centre quadrant's account is the tribe's.
    /// </summary>
    public interface IResourceAccountService
    {
        IResourceStorage Center { get; }

        IResourceStorage GetAccount(QuadrantId quadrantId);
    }
}
