/*
 * Sends in-app notifications and WhatsApp document messages to staff when orders, approval
 * requests, customers and client collections change. Each public method first loads the people to
 * notify through the unit-of-work repositories. Usually that is an employee plus the head of that
 * employee's department, reached through Position, Department and HeadOfDepartment, and then
 * matched to user records by employee code. In-app notices go through the notification repository
 * with localized titles and descriptions filled in by string.Format. WhatsApp sends go through the
 * WhatsApp manager with phone lists gathered from those records. The status, approval and customer
 * methods swallow all errors, while the two WhatsApp methods catch and log only the send itself.
 */
using Core.Common;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Integration.Dto.WhatsApp;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Manager
{
    public class OrderNotificationManager: IOrderNotificationManager
    {
        readonly ICommonUOW _commonUOW;
        readonly INotificationRepo _notificationRepo;
        readonly IStringLocalizerCustom _localizer;
        /// <summary>
        /// Ambient signed-in user, used only to look up the approver's name in
        /// SendCreatorNotifications. The int currentUser parameters of the methods are separate
        /// values and are passed through as the last argument of CreateNotificationAsync.
        /// </summary>
        readonly ICurrentUser _currentUser;
        readonly IWhatsAppManager _whatsAppManager;
        readonly ILogCustom _logger;
        public OrderNotificationManager(ICommonUOW commonUOW
            , INotificationRepo notificationRepo
            , IStringLocalizerCustom localizer
            , ICurrentUser currentUser
            , IWhatsAppManager whatsAppManager
            , ILogCustom logger
            )
        {
            _commonUOW = commonUOW;
            _notificationRepo = notificationRepo;
            _localizer = localizer;
            _currentUser = currentUser;
            _whatsAppManager = whatsAppManager;
            _logger = logger;
        }

        /// <summary>
        /// Picks the recipients from the new status. DeliveryClient notifies the truck driver and
        /// the driver's department head. FinishedOrder notifies a warehouse keeper of the order's
        /// store.
        /// </summary>
        public async Task SendStatusChangeNotificationsAsync(SalesOrderReceivedMaster order, TrunckStatus newStatus, int currentUser)
        {
            try
            {
                // Statuses other than DeliveryClient and FinishedOrder send nothing. All errors are
                // swallowed, so notifications never fail the status change.
                switch (newStatus)
                {
                    case TrunckStatus.DeliveryClient:
                        await SendDeliveryNotification(order, currentUser);
                        break;

                    case TrunckStatus.FinishedOrder:
                        await SendWarehouseNotification(order, currentUser);
                        break;
                }
            }
            catch (Exception ex)
            {
                
            }
        }
        /// <summary>
        /// Notifies the request creator and the creator's department head about the outcome of an
        /// approval step. When isRejected and isRollback are both true, the rejection texts win.
        /// When neither is set, the approved texts are used, and the creator and the manager each
        /// get the matching variant.
        /// </summary>
        public async Task SendCreatorNotifications(ApprovalRequestStep requestStep, int currentUser, bool isRejected = false, bool isRollback = false, string? rollbackReason = null)
        {
            try
            {

                var request = requestStep.ApprovalRequest;

                // The creator is the user whose Id is the request's CreatorId. If no such user
                // exists, the next query throws and the outer catch swallows it, so no notice is
                // sent.
                var creatorUser = await _commonUOW.UserRepo.GetByIdAsync(i => i.Id == request.CreatorId);

                // Loads the creator with position, department and the head's employee in one
                // query, so the manager branch below can walk that chain without further lookups.
                var creator = await _commonUOW.EmployeeRepo
                    .GetAll(e => e.EmployeeCode == creatorUser.EmployeeCode)
                    .Include(e => e.Position)
                        .ThenInclude(p => p!.Department)
                        .ThenInclude(d => d!.HeadOfDepartment)
                        .ThenInclude(h => h!.Employee)
                    .FirstOrDefaultAsync();

                if (creator == null)
                    return;


                // The approver is the ambient user from _currentUser, not the int currentUser
                // argument.
                var approver = await _commonUOW.UserRepo.GetAll(u => u.Id == _currentUser.Id).Include(u => u.EmployeeCodeNavigation).FirstOrDefaultAsync();
                // Example: a user with no linked employee but Name "Ana" yields "Ana"; no matching
                // user at all yields "System".
                string approverName = approver?.EmployeeCodeNavigation?.EmployeeName ?? approver?.Name ?? "System";
                // The creator notice goes to the looked-up user's id and employee code
                // creator.EmployeeCode.
                if (request.CreatorId != null)
                {
                    // Notify Creator
                    string title, description;

                    if (isRejected)
                    {
                        title = _localizer["RejectionNotificationTitle"];
                        // Arguments go in the order details, approver name, so the resource text
                        // must use {0} and {1} in that order.
                        description = string.Format(_localizer["RejectionCreatorNotificationDescription"], request.Details, approverName);
                    }
                    else if (isRollback)
                    {
                        title = _localizer["RollbackNotificationTitle"];
                        // Rollback inserts the reason as {1} and moves the approver to {2}. A null
                        // rollbackReason formats as an empty string.
                        description = string.Format(_localizer["RollbackCreatorNotificationDescription"], request.Details, rollbackReason, approverName);
                    }
                    else
                    {
                        title = _localizer["ApprovalStepApprovedNotificationTitle"];
                        description = string.Format(
                            _localizer["ApprovalStepApprovedNotificationDescription"],
                            request.Details,
                            approverName);
                    }


                    await _notificationRepo.CreateNotificationAsync(title, description, creatorUser.Id, creator.EmployeeCode, currentUser);
                }
                // Any null link in the loaded chain skips the manager notice. Nothing here
                // excludes a creator who heads their own department, so such a creator receives
                // both notices.
                if (creator?.Position?.Department?.HeadOfDepartment?.Employee != null)
                {
                    // Notify Manager
                    string managerTitle, managerDescription;

                    if (isRejected)
                    {
                        managerTitle = _localizer["RejectionNotificationTitle"];
                        // Manager texts insert the creator's employee name as {1} and shift the
                        // later arguments. For rollback the order becomes details, creator,
                        // reason, approver.
                        managerDescription = string.Format(_localizer["RejectionManagerNotificationDescription"], request.Details, creator.EmployeeName, approverName);
                    }
                    else if (isRollback)
                    {
                        managerTitle = _localizer["RollbackNotificationTitle"];
                        managerDescription = string.Format(_localizer["RollbackManagerNotificationDescription"], request.Details, creator.EmployeeName, rollbackReason, approverName);
                    }
                    else
                    {
                        managerTitle = _localizer["ApprovalStepApprovedManagerNotificationTitle"];
                        managerDescription = string.Format(
                            _localizer["ApprovalStepApprovedManagerNotificationDescription"],
                            request.Details,
                            creator.EmployeeName, approverName);
                    }

                    // The head's employee code is matched back to a user record, whose Id and
                    // employee code address the notice.
                    var managerUser = await _commonUOW.UserRepo.GetByIdAsync(i => i.EmployeeCode == creator.Position.Department.HeadOfDepartment.Employee.EmployeeCode);
                    await _notificationRepo.CreateNotificationAsync(managerTitle, managerDescription, managerUser.Id, (int)managerUser.EmployeeCode, currentUser);
                }
            }
            catch (Exception ex) {
                
            }
        }

        /// <summary>
        /// Tells the customer's salesperson and that person's department head that the customer's
        /// status changed. Nothing is sent when SalesPersonId is null or matches no employee.
        /// </summary>
        public async Task SendCustomerStatusNotification(TbAgent customer)
        {
            try
            {
                if (customer.SalesPersonId != null)
                {
                    var salesPerson = await _commonUOW.EmployeeRepo
                        .GetAll(e => e.EmployeeCode == customer.SalesPersonId)
                        .Include(e => e.Position)
                        .ThenInclude(p => p!.Department)
                        .ThenInclude(d => d!.HeadOfDepartment)
                        .ThenInclude(h => h!.Employee)
                        .FirstOrDefaultAsync();

                    if (salesPerson != null)
                    {
                        var salesPersonUser = await _commonUOW.UserRepo.GetByIdAsync(i => i.EmployeeCode == salesPerson.EmployeeCode);

                        // Uses the overload that takes only an employee code, unlike the other
                        // notices here, which also pass a user id and the acting user.
                        await _notificationRepo.CreateNotificationAsync(
                            _localizer["CustomerStatusChangedTitle"],
                            string.Format(_localizer["CustomerStatusChangedMessage"], customer.AgentName),
                            (int)salesPersonUser.EmployeeCode);


                        // The head's notice is sent only after the salesperson's, so a failure
                        // while notifying the salesperson also stops the head's notice.
                        if (salesPerson.Position?.Department?.HeadOfDepartment?.Employee != null)
                        {
                            var salesPersonManagerUser = await _commonUOW.UserRepo.GetByIdAsync(i => i.EmployeeCode == salesPerson.Position.Department.HeadOfDepartment.Employee.EmployeeCode);
                            await _notificationRepo.CreateNotificationAsync(
                                _localizer["CustomerStatusChangedTitle"],
                                string.Format(_localizer["CustomerStatusChangedManagerMessage"], customer.AgentName, salesPerson.EmployeeName),
                                (int)salesPersonManagerUser.EmployeeCode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Sends the client collection document for the given serial over WhatsApp to the client's
        /// salesperson and to the employee holding the position with Id 1. Errors in these lookups
        /// reach the caller; only the send is caught and logged, with 500 passed to the logger.
        /// </summary>
        public async Task SendClientCollectionMessage(int serial)
        {
            var clientcollection = await _commonUOW.ClientCollectionRepo.GetByIdAsync(x => x.Serial == serial, e => e.Client);
            if (clientcollection?.Client != null)
            {
                var salesPersonUser = await _commonUOW.EmployeeRepo.GetByIdAsync(i => i.EmployeeCode == clientcollection.Client.SalesPersonId);
                var salesManagerPosition = await _commonUOW.PositionRepo.GetAll(x => x.Id == 1)
                                                    .Include(x => x.Employee)
                                                    .FirstOrDefaultAsync();
                var salesManagerUser = await _commonUOW.EmployeeRepo.GetByIdAsync(i => i.EmployeeCode == salesManagerPosition.Employee.EmployeeCode);
                // Phones come from the employees' Mobile fields, and blanks are skipped. The list
                // may therefore hold zero, one or two numbers, and it is passed to the send in
                // every case.
                var phones = new List<string>();

                if (!string.IsNullOrEmpty(salesPersonUser?.Mobile))
                    phones.Add(salesPersonUser?.Mobile);

                if(!string.IsNullOrEmpty(salesManagerUser?.Mobile))
                    phones.Add(salesManagerUser?.Mobile);

                try
                {
                    await _whatsAppManager.SendClientCollectionPdfToSalesPersonAndManagerAsync(
                        phones,
                        serial,
                        WhatsappType.WhatsappMeta
                    );
                }
                catch (Exception ex)
                {
                    _logger.GlobalError($"WhatsApp sending failed for client collection (Serial: {serial}): {ex.Message}", 500);
                }
            }
        }

        /// <summary>
        /// Notifies the driver and the driver's department head about the delivery. Both user
        /// lookups run before either notice, and any failure is swallowed by the local catch.
        /// </summary>
        private async Task SendDeliveryNotification(SalesOrderReceivedMaster order, int currentUser)
        {
            if (order.TruckDriverId == null)
                return;

            try
            {
                // The string include path loads Department.HeadOfDepartment.Employee, so the
                // manager lookup below can read the head's employee code.
                var driverPosition = await _commonUOW.PositionRepo.GetByIdWithIncludeAsync(x => x.Employee.EmployeeCode == order.TruckDriverId, "Department.HeadOfDepartment.Employee");

                if (driverPosition?.Department?.HeadOfDepartmentId != null)
                {
                    var driverUser = await _commonUOW.UserRepo.GetByIdAsync(i => i.EmployeeCode == order.TruckDriverId.Value);
                    var driverManager = await _commonUOW.UserRepo.GetByIdAsync(i => i.EmployeeCode == driverPosition.Department.HeadOfDepartment.Employee.EmployeeCode);

                    await _notificationRepo.CreateNotificationAsync(
                        _localizer["OrderDeliveryNotificationTitle"],
                        _localizer["OrderDeliveryNotificationDescription"],
                        driverUser.Id,
                        (int)driverUser.EmployeeCode,
                        currentUser
                        );
                    // The manager text takes the order id as {0} and the driver name as {1}. The
                    // name comes from the order's TruckDriver navigation and falls back to
                    // "Unknown" when that is null.
                    await _notificationRepo.CreateNotificationAsync(
                        _localizer["OrderDeliveryNotificationTitle"],
                        string.Format(_localizer["OrderDeliveredManagerDescription"], order.Id, order.TruckDriver?.EmployeeName ?? "Unknown"),
                        driverManager.Id,
                        (int)driverManager.EmployeeCode,
                        currentUser
                        );
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sends the invoice PDF of an order over WhatsApp to the order's truck driver and to the
        /// driver's department head.
        /// </summary>
        public async Task SendDeliveryConfirmationNotification(int orderId, int currentUser)
        {
            var order = await _commonUOW.SalesOrderReceivedMasterRepo.GetByIdAsync(orderId);
            var driverPosition = await _commonUOW.PositionRepo
                .GetAll(x => x.Employee.EmployeeCode == order.TruckDriverId)
                .Include(x => x.Department)
                .ThenInclude(d => d!.HeadOfDepartment)
                .ThenInclude(e => e!.Employee)
                .FirstOrDefaultAsync();

            // The invoice is found by its SalesOrderId, and its Id is what the WhatsApp manager
            // receives.
            var invoice = await _commonUOW.InvoiceMasterRepo.GetByIdAsync(i => i.SalesOrderId == order.Id);

            var driverUser = await _commonUOW.UserRepo.GetByIdAsync(i => i.EmployeeCode == order.TruckDriverId.Value);
            // The manager lookup runs inside the head-of-department check below, so a driver with
            // no position or no department head skips the send. This method has no outer try,
            // so lookup errors reach the caller.

            // Send PDF via WhatsApp to driver and manager

            if (driverPosition?.Department?.HeadOfDepartmentId != null)
            {
                var driverManager = await _commonUOW.UserRepo.GetByIdAsync(i => i.EmployeeCode == driverPosition.Department.HeadOfDepartment.Employee.EmployeeCode);
                // Phones here come from the users' PhoneNumber, whereas the collection message
                // reads employee Mobile. An empty list is still passed to the send.
                var phones = new List<string>();
                if (!string.IsNullOrEmpty(driverUser?.PhoneNumber))
                    phones.Add(driverUser.PhoneNumber);
                if (!string.IsNullOrEmpty(driverManager?.PhoneNumber))
                    phones.Add(driverManager.PhoneNumber);

                try
                {
                    await _whatsAppManager.SendInvoicePdfToDriverAndManagerAsync(
                        phones,
                        invoice.Id,
                        WhatsappType.WhatsappMeta
                    );
                }
                catch (Exception ex)
                {
                    // The log entry names the order id, not the invoice id.
                    _logger.GlobalError($"WhatsApp sending failed for delivery confirmation (OrderId: {order.Id}): {ex.Message}", 500);
                }
            }
        }

        /// <summary>
        /// Notifies a warehouse keeper of the store on the order's OfferOrderMaster, so that
        /// navigation needs to be loaded on the passed order. There is no try here; errors are
        /// swallowed by the caller SendStatusChangeNotificationsAsync.
        /// </summary>
        private async Task SendWarehouseNotification(SalesOrderReceivedMaster order, int currentUser)
        {
            // With no ordering, the query returns whichever matching employee comes first, so when
            // several employees share the store only one of them is notified.
            var warehouseKeeper = await _commonUOW.EmployeeRepo.GetAll(x=>x.StoreId == order.OfferOrderMaster.StoreId).FirstOrDefaultAsync();
            if (warehouseKeeper != null)
            {
                var warehouseKeeperUser = await _commonUOW.UserRepo.GetByIdAsync(i => i.EmployeeCode == warehouseKeeper.EmployeeCode);
                await _notificationRepo.CreateNotificationAsync(
                    _localizer["WarehouseNotificationTitle"],
                    string.Format(_localizer["WarehouseNotificationDescription"], order.Id),
                    warehouseKeeperUser.Id,
                    (int)warehouseKeeperUser.EmployeeCode,
                    currentUser);
            }
        }
    }
}
