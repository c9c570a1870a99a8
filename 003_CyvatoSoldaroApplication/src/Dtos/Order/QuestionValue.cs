/*
 * Answer values 0 to 4 mixing grades with yes/no; default is bad.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order
{
    public enum QuestionValue
    {
        bad =0,
        good=1,
        veryGood=2,
        yes=3,
        no=4
    }
}
