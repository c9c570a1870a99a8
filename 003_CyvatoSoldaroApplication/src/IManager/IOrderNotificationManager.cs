/*
 * Declares notifications for customer status, received-order status changes to a new TrunckStatus,
 * approval step outcomes sent to creators, client collections and delivery confirmation.
 */
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;

namespace Cyvato.Soldaro.Application.IManager
{
    public interface IOrderNotificationManager
    {
        Task SendCustomerStatusNotification(TbAgent customer);
        Task SendStatusChangeNotificationsAsync(SalesOrderReceivedMaster order, TrunckStatus newStatus, int currentUser);
        /// <summary>
        /// isRejected and isRollback default to false and rollbackReason to null, so callers pass
        /// them only for rejection or rollback.
        /// </summary>
        Task SendCreatorNotifications(ApprovalRequestStep requestStep, int currentUser,
            bool isRejected = false, bool isRollback = false, string rollbackReason = null);
        Task SendClientCollectionMessage(int id);
        Task SendDeliveryConfirmationNotification(int orderId, int currentUser);
    }
}
