/*
 * Visit stages spaced by tens from 10 to 40, with Delay set apart at 100.
 */
namespace Cyvato.Soldaro.Core.Entities.Sales
{

    public enum VisitStatus
    {
        Schedule=10,
        Start=20,
        Complete=30,
        Cancel=40,
        Delay=100
    }
}
