/*
 * String keys for response messages, grouped by feature. As const values they are copied into each
 * calling assembly at compile time, so a changed value only takes effect where callers are
 * rebuilt. Callers receive the value, not the constant's name. Renaming a constant changes nothing
 * they see, while editing a value changes the key they get.
 */
namespace Cyvato.Soldaro.Core.Common
{
    /// <summary>
    /// Names mostly follow Prefix_Meaning, with prefixes such as Common, Mangement, Task, HR, Shift
    /// and Notification; later groups drop the prefix. The value usually leaves the prefix out, but
    /// Common_PositionAlreadyAssigned and Common_Error repeat their full names as values.
    /// </summary>
    public static class MessageReturn
    {
        /// <summary>
        /// Values don't track the names' wording or casing: Common_SearchFor holds "Get", and the
        /// early Common values are mostly lowercase. Always compare against the constant, not a
        /// typed literal.
        /// </summary>
        public const string Common_SearchFor = "Get";
        public const string Common_GetFor = "getfor";
        public const string Common_NotFound = "notfound";
        public const string Common_Found = "found";
        public const string Common_SuccessRegister = "successregister";
        public const string Common_FailRegister = "failregister";
        /// <summary>
        /// Common_FailLogin holds "failerLogin" and Mangement_FailLogin holds "failLogin", so a
        /// check for one never matches the other.
        /// </summary>
        public const string Common_FailLogin = "failerLogin";
        public const string Common_SuccessEdit = "successedit";
        public const string Common_FailEdit = "failedit";
        public const string Common_SuccessDelete = "successdelete";
        public const string Common_FailDelete = "faildelete";
        public const string Common_InvalidInput = "invalidInput";
        public const string Common_SuccessCreated = "successCreated";
        public const string Common_RequiredPropertiesNotFound = "requiredPropertiesNotFound";
        public const string Common_InvalidOperation = "invalidOperation";


        public const string Localization_NameFound = "nameFound";


        /// <summary>
        /// Mangement keys cover language key updates, login, user lock state, and whether a user,
        /// email or role already exists. References must use the prefix exactly as it is spelled in
        /// these names.
        /// </summary>
        public const string Mangement_SuccessUpdateLanguageKeys = "successUpdateLanguageKeys";
        public const string Mangement_FailUpdateLanguageKeys = "failUpdateLanguageKeys";
        public const string Mangement_FailLogin = "failLogin";
        public const string Mangement_EmailFound = "emailfound";
        public const string Mangement_UserFound = "userFound";
        public const string Mangement_FailUserLock = "failUserLock";
        public const string Mangement_FailUserUnLock = "failUserUnLock";
        public const string Mangement_SuccessUserUnLock = "successUserUnLock";
        public const string Mangement_RoleFound = "roleFound";
        public const string Mangement_UserNotFound = "userNotFound";
        public const string Mangement_RoleNameDbFound = "roleNameDbFound";

        /// <summary>
        /// Task values are camelCase copies of the name after the prefix; for example,
        /// Task_InvalidTaskID holds "invalidTaskID".
        /// </summary>
        public const string Task_NoTasksFoundForTheGivenAssignee = "noTasksFoundForTheGivenAssignee";
        public const string Task_TargetTaskMasterNotFound = "targetTaskMasterNotFound";
        public const string Task_TaskMasterNotFound = "taskMasterNotFound";
        public const string Task_NoTaskDetailsFound = "noTaskDetailsFound";
        public const string Task_FailedToReassignTheTask = "failedToReassignTheTask";
        public const string Task_TaskReassignedSuccessfully = "taskReassignedSuccessfully";
        public const string Task_InvalidTaskID = "invalidTaskID";
        public const string Task_TaskUpdatedSuccessfully = "taskUpdatedSuccessfully";
        public const string Task_TaskOrderUpdatedSuccess = "taskOrderUpdatedSuccess";

        /// <summary>
        /// HR and Shift keys follow the same pattern as the Task group, with camelCase values and
        /// no prefix.
        /// </summary>
        public const string HR_TeamNotFound = "teamNotFound";
        public const string HR_EmployeeNotFound = "employeeNotFound";
        public const string HR_EmployeeHasTargetInSamePeriod = "employeeHasTargetInSamePeriod";
        public const string HR_TeamHasTargetInSamePeriod = "teamHasTargetInSamePeriod";

        public const string Shift_ShiftNotFound = "shiftNotFound";
        public const string Shift_TimeNotFound = "timeNotFound";

        public const string Shift_WorkTimeAddedToThisShift = "workTimeAddedToThisShift";
        public const string Shift_UserAlreadyAddedToThisShift = "userAlreadyAddedToThisShift";


        /// <summary>
        /// Notification_UpdaTiket holds "updateTiket", so its value is spelled differently from its
        /// name.
        /// </summary>
        public const string Notification_NewTask = "newTask";
        public const string Notification_UpdateTask = "updateTask";
        public const string Notification_NewTiket = "newTiket";
        public const string Notification_UpdaTiket = "updateTiket";


        /// <summary>
        /// These four keys have no prefix, and their values match their names exactly.
        /// </summary>
        public const string DailyOrders = "DailyOrders";
        public const string TotalInvoices = "TotalInvoices";
        public const string InvoiceAmount = "InvoiceAmount";
        public const string UnrealizedRevenue = "UnrealizedRevenue";

        /// <summary>
        /// These two Common keys leave the prefix out of their values, unlike Common_Error further
        /// down.
        /// </summary>
        public const string Common_TemplateNotFound = "TemplateNotFound";
        public const string Common_MessageFailed = "MessageFailed";


        public const string LocationExists = "LocationExists";



        public const string ConflictTeam = "ConflictTeam";

        /// <summary>
        /// FindOpenStock starts lowercase ("findOpenStock"), while neighbours such as
        /// LocationExists and ConflictTeam use PascalCase, so casing can't be inferred from the
        /// name.
        /// </summary>
        public const string FindOpenStock = "findOpenStock";

        public const string StoreItemNotFound = "storeItemNotFound";

        public const string StockingMasterNotFound = "stockingMasterNotFound";


        public const string DetailAddedSuccessfully = "detailAddedSuccessfully";


        /// <summary>
        /// Most approval values repeat their names exactly, which makes them easy to trace;
        /// ErrorOnSendingMessages is the lowercase exception ("errorOnSendingMessages").
        /// </summary>
        public const string ApprovalSettingNotFound = "ApprovalSettingNotFound";
        public const string ApprovalSettingAlreadyReviewed = "ApprovalSettingAlreadyReviewed";
        public const string ApprovalSettingApproved = "ApprovalSettingApproved";
        public const string ApprovalSettingRejected = "ApprovalSettingRejected";
        public const string ErrorOccurred = "ErrorOccurred";
        public const string ErrorOnSendingMessages = "errorOnSendingMessages";
        public const string ApprovalSettingCreated = "ApprovalSettingCreated";
        public const string ApprovalSettingUpdated = "ApprovalSettingUpdated";
        public const string ApprovalStepNotFound = "ApprovalStepNotFound";
        public const string ApprovalStepAlreadyReviewed = "ApprovalStepAlreadyReviewed";
        public const string ApprovalTransactionTypeNotFound = "ApprovalTransactionTypeNotFound";
        public const string ApprovalStepsRequired = "ApprovalStepsRequired";
        public const string NextStepNotificationTitle = "NextStepNotificationTitle";
        public const string NextStepNotificationDescription = "NextStepNotificationDescription";
        public const string ApprovalCompletedNotificationTitle = "ApprovalCompletedNotificationTitle";
        public const string ApprovalCompletedNotificationDescription = "ApprovalCompletedNotificationDescription";
        public const string RejectionNotificationTitle = "RejectionNotificationTitle";
        public const string RejectionNotificationDescription = "RejectionNotificationDescription";
        public const string DepartmentHeadAlreadyExists = "DepartmentHeadAlreadyExists";
        public const string DepartmentNotFound = "DepartmentNotFound";
        public const string RequestCreatedSuccessfully = "RequestCreatedSuccessfully";
        public const string ApprovalGranted = "ApprovalGranted";
        public const string ApprovalRejected = "ApprovalRejected";

        /// <summary>
        /// ApprovalStepNotification and ApprovalStepNotificationTitle hold the same value, so any
        /// lookup or comparison by value treats them as one key.
        /// </summary>
        public const string ApprovalStepNotification = "ApprovalStepNotification";
        public const string ApprovalStepNotificationTitle = "ApprovalStepNotification";

        public const string RequesterNotHeadOrNotFound = "RequesterNotHeadOrNotFound";
        public const string HeadOfDepartmentNotFound = "HeadOfDepartmentNotFound";
        public const string ApprovalSettingAlreadyExists = "ApprovalSettingAlreadyExists";



        // Cancel Reason Constants
        public const string CancelReasonNotFound = "CancelReasonNotFound";

        // Invoice related
        public const string OfferOrderNotFound = "OfferOrderNotFound";
        public const string TotalPaymentsExceedInvoiceTotal = "TotalPaymentsExceedInvoiceTotal";
        public const string InvoiceNotFound = "InvoiceNotFound";
        public const string InvoiceCreatedSuccessfully = "InvoiceCreatedSuccessfully";
        public const string InvoiceUpdatedSuccessfully = "InvoiceUpdatedSuccessfully";

        public const string OrderIsFinished = "OrderIsFinished";

        public const string AllQuntityShippingOrDelivery = "AllQuntityShippingOrDelivery";
        public const string Common_PositionAlreadyAssigned = "Common_PositionAlreadyAssigned";
        public const string NoAvailableTimes = "NoAvailableTimes";
        public const string Common_Error = "Common_Error";
        public const string InvalidServiceCodes = "InvalidServiceCodes";

        public const string RequestCancelled = "RequestCancelled";
        public const string ClientLimitLessNet = "ClientLimitLessNet";

        public const string FoundRequestPending = "FoundRequestPending";

        // Visit Plan
        public const string VisitPlanDateConflict = "DateConflict";
        /// <summary>
        /// Visit plan values are short and unprefixed, such as "NotFound" and "DateConflict".
        /// VisitPlanNotFound's "NotFound" differs from Common_NotFound's "notfound" only in case:
        /// C#'s default ordinal equality tells them apart, but a case-insensitive comparison would
        /// not.
        /// </summary>
        public const string VisitPlanCannotApproveCurrent = "CannotApproveCurrent";
        public const string VisitPlanNoVisits = "NoVisits";
        public const string VisitPlanNotFound = "NotFound";
        public const string VisitPlanSourceNotFound = "SourceNotFound";

        /// <summary>
        /// VisitCannotModifyCompleted and VisitScheduleConflict also leave the "Visit" part of
        /// their names out of their values.
        /// </summary>
        public const string VisitCannotModifyCompleted = "CannotModifyCompleted";

        public const string CannotAddToApprovedPlan = "CannotAddToApprovedPlan";

        public const string VisitScheduleConflict = "ScheduleConflict";


        /// <summary>
        /// Notification keys come as a Title constant followed by one or more Description or
        /// Message constants.
        /// </summary>
        public const string NewVisitPlanTitle = "NewVisitPlanTitle";
        public const string NewVisitPlanDescription = "NewVisitPlanDescription";

        public const string VisitPostponedTitle = "VisitPostponedTitle";
        public const string VisitPostponedDescription = "VisitPostponedDescription";

        public const string NoEmployeeOnThisPosition = "NoEmployeeOnThisPosition";


        public const string SalesRequestNotFound = "SalesRequestNotFound";
        public const string SalesRequestConvertedToOfferOrder = "SalesRequestConvertedToOfferOrder";
        public const string ErrorConvertingSalesRequest = "ErrorConvertingSalesRequest";
        public const string MustAddSalesRequestDtails = "MustAddSalesRequestDtails";

        public const string RequestRejectedNotificationTitle = "RequestRejectedNotificationTitle";
        public const string RequestRejectedNotificationDescription = "RequestRejectedNotificationDescription";
        public const string RequestReturnedNotificationTitle = "RequestReturnedNotificationTitle";
        public const string RequestReturnedNotificationDescription = "RequestReturnedNotificationDescription";

        /// <summary>
        /// These two Common keys and SalesOrder_SentSuccessfully leave the underscore part out of
        /// their values; for example, SalesOrder_SentSuccessfully holds
        /// "SalesOrderSentSuccessfully".
        /// </summary>
        public const string Common_PartialMessageSent = "PartialMessageSent";
        public const string Common_MessageFailedToAll = "MessageFailedToAll";

        public const string SalesOrder_SentSuccessfully = "SalesOrderSentSuccessfully";

        public const string OrderDeliveryNotificationTitle = "OrderDeliveryNotificationTitle";
        public const string OrderDeliveryNotificationDescription = "OrderDeliveryNotificationDescription";
        public const string OrderDeliveredTitle = "OrderDeliveredTitle";
        public const string OrderDeliveredDescription = "OrderDeliveredDescription";

        /// <summary>
        /// This class has no title constant paired with this manager description.
        /// </summary>
        public const string OrderDeliveredManagerDescription = "OrderDeliveredManagerDescription";

        public const string WarehouseNotificationTitle = "WarehouseNotificationTitle";
        public const string WarehouseNotificationDescription = "WarehouseNotificationDescription";


        public const string ApprovalStepApprovedNotificationTitle = "ApprovalStepApprovedNotificationTitle";
        public const string ApprovalStepApprovedNotificationDescription = "ApprovalStepApprovedNotificationDescription";
        public const string ApprovalStepApprovedManagerNotificationTitle = "ApprovalStepApprovedManagerNotificationTitle";
        public const string ApprovalStepApprovedManagerNotificationDescription = "ApprovalStepApprovedManagerNotificationDescription";


        /// <summary>
        /// The creator and manager rejection descriptions have no titles of their own here;
        /// RejectionNotificationTitle is the only rejection title in the class.
        /// </summary>
        public const string RejectionCreatorNotificationDescription = "RejectionCreatorNotificationDescription";
        public const string RejectionManagerNotificationDescription = "RejectionManagerNotificationDescription";

        /// <summary>
        /// One rollback title, with separate creator and manager descriptions.
        /// </summary>
        public const string RollbackNotificationTitle = "RollbackNotificationTitle";
        public const string RollbackCreatorNotificationDescription = "RollbackCreatorNotificationDescription";
        public const string RollbackManagerNotificationDescription = "RollbackManagerNotificationDescription";


        /// <summary>
        /// The customer status keys use Message rather than Description for the body text, with a
        /// separate manager variant.
        /// </summary>
        public const string CustomerStatusChangedTitle = "CustomerStatusChangedTitle";
        public const string CustomerStatusChangedMessage = "CustomerStatusChangedMessage";
        public const string CustomerStatusChangedManagerMessage = "CustomerStatusChangedManagerMessage";

        // Announcement / License errors
        public const string NumberMunicipalLicenseFound = "NumberMunicipalLicenseFound";
        public const string CostLargeZero = "CostLargeZero";

        // Announcement filter validation
        public const string QuarterDateConflict = "QuarterDateConflict";
        public const string QuarterYearRequired = "QuarterYearRequired";
        public const string DateRangeRequired = "DateRangeRequired";

    }
}
