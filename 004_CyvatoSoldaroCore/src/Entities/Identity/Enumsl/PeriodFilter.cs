/*
 * Custom is the default 0, ThisMonth is 1, and the quarters Q1 to Q4 take 2 to 5.
 */
namespace Cyvato.Soldaro.Core.Entities.Identity.Enumsl
{
    public enum PeriodFilter
    {
        Custom=0,
        ThisMonth=1,
        Q1=2,
        Q2=3,
        Q3=4,
        Q4=5,
    }

}
