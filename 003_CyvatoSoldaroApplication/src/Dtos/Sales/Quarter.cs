/*
 * Quarters numbered 1 to 4, so each value equals its quarter; zero is undefined.
 */
namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public enum Quarter
    {
        Q1=1,
        Q2=2,
        Q3=3,
        Q4=4,
    }
}
