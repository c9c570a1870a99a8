/*
 * Four question slots numbered from zero, so the default maps to Q1.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order
{
    public enum QuestionType
    {
        Q1=0,
        Q2=1,
        Q3=2,
        Q4=3
    }
}
