/*
 * Order states from 0 to 9; None is zero, so an unset OrderStatus reads as None.
 */
namespace Cyvato.Soldaro.Application.Dtos.Order
{
    public enum OrderStatus
    {
        None = 0,
        IsReview = 1,
        IsConfirmed = 2,
        IsFree= 3,
        IsReopen= 4,
        IsFinish=5,
        IsCancel=6,
        IsAssign=7,
        IsUrgent = 8,
        New = 9
    }
}
