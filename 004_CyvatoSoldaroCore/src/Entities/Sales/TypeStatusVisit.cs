/*
 * Start is the default 0, and Positive and Negative sit at 10 and 20.
 */
namespace Cyvato.Soldaro.Core.Entities.Sales
{

    public enum TypeStatusVisit
    {
        Start=0,
        Positive=10,
        Negative = 20,
    }
}
