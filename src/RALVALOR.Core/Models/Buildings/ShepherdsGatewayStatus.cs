/*
 * The states of a shepherd's gateway: ready, on a trip, or cooling down.
 */
namespace RALVALOR.Core.Models.Buildings
{
    public enum ShepherdsGatewayStatus
    {
        Ready,
        GoingToShepherd,
        Cooldown
    }
}
