/*
 * Exposes the tribe's riot, with its outbreaks and change modifications, through one property.
 */
namespace RALVALOR.Core.Models.Tribe.Riot
{
    public interface ITribeRiotService
    {
        ITribeRiot Riot { get; }
    }
}
