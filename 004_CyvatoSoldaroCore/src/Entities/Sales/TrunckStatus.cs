/*
 * Delivery stages run from 10 to 50, then the delay, cancel and finish states take 60 to 80.
 */
namespace Cyvato.Soldaro.Core.Entities.Sales
{
    public enum TrunckStatus
    {
        WaitTrunk=10,

        ArriveStore=20,
        GoClient=30,
        ArriveClient=40,
        DeliveryClient =50,

        DelayOrder=60,
        CancelOrder=70,
        FinishedOrder=80
    }
}
