/*
 * Exposes the tribe's discontent, which the service keeps up to date.
 */
namespace RALVALOR.Core.Models.Tribe.Discontent
{
    public interface ITribeDiscontentService
    {
        ITribeDiscontent Discontent { get; }
    }
}
