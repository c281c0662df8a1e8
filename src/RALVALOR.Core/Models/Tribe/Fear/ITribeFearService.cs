/*
 * Exposes the tribe's fear, which the service keeps up to date.
 */
namespace RALVALOR.Core.Models.Tribe.Fear
{
    public interface ITribeFearService
    {
        ITribeFear Fear { get; }
    }
}
