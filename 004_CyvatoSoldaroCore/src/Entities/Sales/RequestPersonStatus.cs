/*
 * States spaced by tens, from UnderReview at 20 to Return at 50.
 */
namespace Cyvato.Soldaro.Core.Entities.Sales
{

    public enum RequestPersonStatus
    {
        UnderReview = 20,
        Approved = 30,
        Rejected = 40,
        Return = 50,
    }
}
