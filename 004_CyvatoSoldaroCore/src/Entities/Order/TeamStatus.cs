/*
 * Field team progress steps numbered 0 to 7 in declared order, so callClientAndSure is the
 * default.
 */
namespace Cyvato.Soldaro.Core.Entities.Order
{
    public enum TeamStatus
    {
        callClientAndSure=0,
        enRouteToCustomer=1,
        arrivedAtLocation=2,
        startWork=3,
        clientNotResponse=4,
        requestCancellation=5,
        clientDelayOrder=6,
        requestFinished=7


    }
}
