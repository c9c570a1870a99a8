/*
 * Builds a list of up to three mobile numbers: the creating user's, the salesperson employee's,
 * and that of an employee matched by a fixed position id. It then sends one WhatsApp
 * sales-order-approved message about the sales request to all of them. Any exception, whether from
 * a lookup or from the send, is caught and logged with the approval request id, so publishers
 * never see it.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.Mediator.Commands;
using Cyvato.Soldaro.Core.Common.Interface;
using Integration.Dto.WhatsApp;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Mediator.Handlers
{
    public class SalesOrderApprovedNotificationHandler : INotificationHandler<SalesOrderApprovedNotification>
    {
        private readonly ICommonUOW _commonUOW;
        private readonly IWhatsAppManager _whatsAppManager;
        private readonly ILogCustom _logger;

        public SalesOrderApprovedNotificationHandler(
            ICommonUOW commonUOW,
            IWhatsAppManager whatsAppManager,
            ILogCustom logger)
        {
            _commonUOW = commonUOW;
            _whatsAppManager = whatsAppManager;
            _logger = logger;
        }

        public async Task Handle(SalesOrderApprovedNotification notification, CancellationToken cancellationToken)
        {
            try
            {


                // Send WhatsApp messages to recipients
                var recipientMobiles = new List<string>();

                // Each recipient is optional. A null id skips the lookup, and a missing record or
                // an empty phone number skips the add, because ?. yields null.
                if (notification.CreatorId != null)
                {
                    string creatorMobile = _commonUOW.UserRepo.GetById((int)notification.CreatorId)?.PhoneNumber;
                    if (!string.IsNullOrEmpty(creatorMobile)) recipientMobiles.Add(creatorMobile);
                }
                if (notification.SalesPersonId != null)
                {

                    string SalesPersonMobile = _commonUOW.EmployeeRepo.GetById((int)notification.SalesPersonId)?.Mobile;
                    if (!string.IsNullOrEmpty(SalesPersonMobile)) recipientMobiles.Add(SalesPersonMobile);
                }
                //المدير العام
                string SalesMangenentMobile = _commonUOW.EmployeeRepo.GetById(e => e.PositionId == 46)?.Mobile;
                // Numbers are not de-duplicated here, so one person who fills two of these roles
                // appears twice in the list.
                if (!string.IsNullOrEmpty(SalesMangenentMobile)) recipientMobiles.Add(SalesMangenentMobile);

                // This is called even when the list is empty, for example when both ids are null
                // and no employee matches the position.
                await _whatsAppManager.SalesOrderMessageAsync(recipientMobiles, notification.SalesRequestMasterId, WhatsappType.SalesOrderApproved);
               }
            catch (Exception ex)
            {
                _logger.GlobalError($"WhatsApp sending failed for request {notification.ApprovalRequestId} , ex : {ex} ", 500);
            }
        }
    }
}
