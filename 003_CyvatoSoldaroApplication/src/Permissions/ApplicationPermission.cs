/*
 * Defines the application's permission keys as string constants, grouped into nested static
 * classes, one per feature area. Each group has a Default key that is a bare prefix, plus action
 * keys written as that prefix, a dot and an action word. Because every member is const, the values
 * are compile-time constants: they are copied into each caller at build time and can appear in
 * attribute arguments and switch cases. No type here holds state or has methods, so there is no
 * call order to respect.
 */
namespace Cyvato.Soldaro.Application.Permissions;

/// <summary>
/// Every member is a nested static class of const strings, read as
/// ApplicationPermission.Group.Member. Several Default values are leading substrings of another
/// group's values: "order" of "orderDaily", "orderManager" and "orderMap"; "salesOrder" of
/// "salesOrderStore"; "team" of "teamEmployee"; "employee" of "employeeChangeShift" and
/// "employeeHoliday"; "service" of "serviceAfterSale"; "clientReview" of "clientReviewPrice". A
/// StartsWith test on a bare Default would also match those neighbours, while testing against
/// Default plus a dot keeps them apart.
/// </summary>
public static class ApplicationPermission
{
    /// <summary>
    /// Eight keys under "approvalRequests", including the ViewByCreate and ViewByAssign pair that
    /// many groups below also carry.
    /// </summary>
    public static class ApprovalRequest
    {
        /// <summary>
        /// Each action key is a separate literal and is not built from Default, so renaming a
        /// prefix means editing every line of the group. Otherwise Default and the action keys stop
        /// sharing a prefix.
        /// </summary>
        public const string Default = "approvalRequests";
        public const string View = "approvalRequests.view";
        public const string Edit = "approvalRequests.edit";
        public const string Register = "approvalRequests.register";
        public const string Delete = "approvalRequests.delete";
        public const string ViewByCreate = "approvalRequests.viewByCreate";
        public const string ViewByAssign = "approvalRequests.viewByAssign";
        /// <summary>
        /// The member is named PendingRequests, but the stored suffix is "pendingSteps", so a
        /// search for the key by its text has to use the value.
        /// </summary>
        public const string PendingRequests = "approvalRequests.pendingSteps";
    }

    /// <summary>
    /// The plain five-key shape: Default plus view, edit, register and delete. Banners, Channel,
    /// City, Department, Employee, Position, Project, Service, SetupData, Team and several others
    /// repeat it exactly.
    /// </summary>
    public static class ApprovalSetting
    {
        public const string Default = "approvalSettings";
        public const string View = "approvalSettings.view";
        public const string Edit = "approvalSettings.edit";
        public const string Register = "approvalSettings.register";
        public const string Delete = "approvalSettings.delete";
    }

    /// <summary>
    /// Ten keys, the most of any group except SalesOrder and SalesRequest. It adds finish,
    /// changeStatus and print to the five-key shape and the view-by pair.
    /// </summary>
    public static class AssignTruckOrder
    {
        public const string Default = "assignTruckOrder";
        public const string View = "assignTruckOrder.view";
        public const string Edit = "assignTruckOrder.edit";
        public const string Register = "assignTruckOrder.register";
        public const string Delete = "assignTruckOrder.delete";
        public const string Finish = "assignTruckOrder.finish";
        public const string ChangeStatus = "assignTruckOrder.changeStatus";
        public const string Print = "assignTruckOrder.print";
        /// <summary>
        /// ViewByCreate and ViewByAssign are strings distinct from View, and nothing in this file
        /// links them, so each has to be granted or checked on its own.
        /// </summary>
        public const string ViewByCreate = "assignTruckOrder.viewByCreate";
        public const string ViewByAssign = "assignTruckOrder.viewByAssign";
    }

    /// <summary>
    /// Seven keys with no register or delete. The group's own actions are undoAssign, changeStatus,
    /// cancel and finishedOrder.
    /// </summary>
    public static class Assigned
    {
        public const string Default = "assigned";
        public const string View = "assigned.view";
        public const string Edit = "assigned.edit";
        public const string UndoAssign = "assigned.undoAssign";
        public const string ChangeStatus = "assigned.changeStatus";
        public const string Cancel = "assigned.cancel";
        /// <summary>
        /// Member Finished stores the suffix "finishedOrder", not "finished".
        /// </summary>
        public const string Finished = "assigned.finishedOrder";
    }

    public static class Banners
    {
        public const string Default = "banners";
        public const string View = "banners.view";
        public const string Edit = "banners.edit";
        public const string Register = "banners.register";
        public const string Delete = "banners.delete";
    }

    /// <summary>
    /// Holds only Default and View. CrmReviewstatistics, Invoice, JobSchedule, OrderDaily,
    /// OrderManager, OrderMap, ReportBuilder, TaskPReport and TaskTeam are also limited to these
    /// two keys.
    /// </summary>
    public static class Canceled
    {
        public const string Default = "canceled";
        public const string View = "canceled.view";
    }

    public static class Channel
    {
        public const string Default = "channels";
        public const string View = "channels.view";
        public const string Edit = "channels.edit";
        public const string Register = "channels.register";
        public const string Delete = "channels.delete";
    }

    public static class City
    {
        public const string Default = "city";
        public const string View = "city.view";
        public const string Edit = "city.edit";
        public const string Register = "city.register";
        public const string Delete = "city.delete";
    }

    /// <summary>
    /// Five keys that use update and updateAll instead of edit, and that have no register or
    /// delete.
    /// </summary>
    public static class ClientAccount
    {
        public const string Default = "clientAccount";
        public const string View = "clientAccount.view";
        public const string Update = "clientAccount.update";
        public const string UpdateAll = "clientAccount.updateAll";
        public const string ViewByAssign = "clientAccount.viewByAssign";
    }

    /// <summary>
    /// The class is named ClientPayment, but its stored prefix is "clientCollection"; every key in
    /// the group uses that prefix.
    /// </summary>
    public static class ClientPayment
    {
        public const string Default = "clientCollection";
        public const string View = "clientCollection.view";
        public const string Edit = "clientCollection.edit";
        public const string Register = "clientCollection.register";
        public const string Delete = "clientCollection.delete";
        public const string ViewByCreate = "clientCollection.viewByCreate";
        public const string ViewByAssign = "clientCollection.viewByAssign";
    }

    /// <summary>
    /// The action word here is "reOpenOrder" with a capital O, while SalesOrder uses "reopenOrder".
    /// Under ordinal comparison the two suffixes differ by more than their prefix.
    /// </summary>
    public static class Completed
    {
        public const string Default = "completed";
        public const string View = "completed.view";
        public const string Print = "completed.print";
        public const string ReOpenOrder = "completed.reOpenOrder";
    }

    /// <summary>
    /// Confirmed, Reopen and Urgented all carry Cancel and an Assign member whose suffix is
    /// "assignTeam", not "assign".
    /// </summary>
    public static class Confirmed
    {
        public const string Default = "confirmed";
        public const string View = "confirmed.view";
        public const string Cancel = "confirmed.cancel";
        public const string UndoOrder = "confirmed.undoOrder";
        public const string Assign = "confirmed.assignTeam";
    }

    /// <summary>
    /// The stored prefix begins with an upper-case letter, as CrmCompanyClient's does, while most
    /// other groups begin lower case. An ordinal comparison therefore will not match "crmClient".
    /// </summary>
    public static class CrmClient
    {
        public const string Default = "CrmClient";
        public const string View = "CrmClient.view";
        public const string Edit = "CrmClient.edit";
        public const string Register = "CrmClient.register";
        public const string Profile = "CrmClient.profile";
        public const string Delete = "CrmClient.delete";
        public const string ViewByAssign = "CrmClient.viewByAssign";
    }

    /// <summary>
    /// The "Crm" in the class name is not in the stored prefix "clientReview". The same holds for
    /// CrmClientReviewPrice, CrmReviewstatistics and CrmServiceAfterSale, while CrmSetting stores
    /// "crmSetting".
    /// </summary>
    public static class CrmClientReview
    {
        public const string Default = "clientReview";
        public const string View = "clientReview.view";
        public const string Edit = "clientReview.edit";
        public const string Register = "clientReview.register";
        public const string Delete = "clientReview.delete";
        public const string ViewByCreate = "clientReview.viewByCreate";
    }

    /// <summary>
    /// Three keys and no edit or delete. ViewByCreate is present here, but ViewByAssign is not.
    /// </summary>
    public static class CrmClientReviewPrice
    {
        public const string Default = "clientReviewPrice";
        public const string View = "clientReviewPrice.view";
        public const string ViewByCreate = "clientReviewPrice.viewByCreate";
    }

    /// <summary>
    /// Nine keys: the five-key shape plus profile, active, completion and viewByAssign, all under
    /// the upper-case prefix "CrmCompanyClient".
    /// </summary>
    public static class CrmCompanyClient
    {
        public const string Default = "CrmCompanyClient";
        public const string View = "CrmCompanyClient.view";
        public const string Edit = "CrmCompanyClient.edit";
        public const string Register = "CrmCompanyClient.register";
        public const string Delete = "CrmCompanyClient.delete";
        public const string Profile = "CrmCompanyClient.profile";
        public const string Active = "CrmCompanyClient.active";
        public const string Completion = "CrmCompanyClient.completion  ";
        public const string ViewByAssign = "CrmCompanyClient.viewByAssign";
    }

    /// <summary>
    /// Stored as "leads". The group has ViewByCreate but no ViewByAssign.
    /// </summary>
    public static class CrmLead
    {
        public const string Default = "leads";
        public const string View = "leads.view";
        public const string Edit = "leads.edit";
        public const string Register = "leads.register";
        public const string Delete = "leads.delete";
        public const string ViewByCreate = "leads.viewByCreate";
    }

    public static class CrmReviewstatistics
    {
        public const string Default = "reviewstatistics";
        public const string View = "reviewstatistics.view";
    }

    /// <summary>
    /// Four keys under "serviceAfterSale", with register but no edit or delete.
    /// </summary>
    public static class CrmServiceAfterSale
    {
        public const string Default = "serviceAfterSale";
        public const string View = "serviceAfterSale.view";
        public const string Register = "serviceAfterSale.register";
        public const string ViewByCreate = "serviceAfterSale.viewByCreate";
    }

    /// <summary>
    /// Plain five-key group whose stored prefix "crmSetting" keeps the lower-case crm.
    /// </summary>
    public static class CrmSetting
    {
        public const string Default = "crmSetting";
        public const string View = "crmSetting.view";
        public const string Edit = "crmSetting.edit";
        public const string Register = "crmSetting.register";
        public const string Delete = "crmSetting.delete";
    }

    public static class Department
    {
        public const string Default = "departments";
        public const string View = "departments.view";
        public const string Edit = "departments.edit";
        public const string Register = "departments.register";
        public const string Delete = "departments.delete";
    }

    /// <summary>
    /// The prefix "employee" is also the leading text of EmployeeChangeShift's and
    /// EmployeeHoliday's keys.
    /// </summary>
    public static class Employee
    {
        public const string Default = "employee";
        public const string View = "employee.view";
        public const string Edit = "employee.edit";
        public const string Register = "employee.register";
        public const string Delete = "employee.delete";
    }

    public static class EmployeeChangeShift
    {
        public const string Default = "employeeChangeShift";
        public const string View = "employeeChangeShift.view";
        public const string Edit = "employeeChangeShift.edit";
        public const string Register = "employeeChangeShift.register";
        public const string Delete = "employeeChangeShift.delete";
    }

    public static class EmployeeHoliday
    {
        public const string Default = "employeeHoliday";
        public const string View = "employeeHoliday.view";
        public const string Edit = "employeeHoliday.edit";
        public const string Register = "employeeHoliday.register";
        public const string Delete = "employeeHoliday.delete";
    }

    /// <summary>
    /// Stored under "expensesOrders". It has ViewList as well as View, two distinct keys; Order and
    /// PriceEval also split these.
    /// </summary>
    public static class Expenses
    {
        public const string Default = "expensesOrders";
        public const string View = "expensesOrders.view";
        public const string ViewList = "expensesOrders.viewList";
        public const string Edit = "expensesOrders.edit";
        public const string Delete = "expensesOrders.delete";
        public const string Register = "expensesOrders.register";
        public const string ViewByCreate = "expensesOrders.viewByCreate";
    }

    /// <summary>
    /// Five-key group under "expensesItems"; the member order differs from other groups, but the
    /// string values follow the same pattern.
    /// </summary>
    public static class ExpensesItems
    {
        public const string Default = "expensesItems";
        public const string View = "expensesItems.view";
        public const string Edit = "expensesItems.edit";
        public const string Delete = "expensesItems.delete";
        public const string Register = "expensesItems.register";
    }

    public static class Integrations
    {
        public const string Default = "integrations";
        public const string View = "integrations.view";
        public const string Edit = "integrations.edit";
        public const string Register = "integrations.register";
        public const string Delete = "integrations.delete";
    }

    /// <summary>
    /// Invoice.Default and Invoice.View hold exactly the same strings as OrderInvoice.Default and
    /// OrderInvoice.View ("invoices", "invoices.view"). Any comparison by value cannot tell which
    /// class a key came from.
    /// </summary>
    public static class Invoice
    {
        public const string Default = "invoices";
        public const string View = "invoices.view";
    }

    /// <summary>
    /// Stored under the singular "item".
    /// </summary>
    public static class Items
    {
        public const string Default = "item";
        public const string View = "item.view";
        public const string Edit = "item.edit";
        public const string Register = "item.register";
        public const string Delete = "item.delete";
    }

    public static class JobSchedule
    {
        public const string Default = "jobSchedule";
        public const string View = "jobSchedule.view";
    }

    /// <summary>
    /// Five keys with no register or delete. Its Confirmed member is the key "newOrder.confirmed"
    /// and is unrelated to the Confirmed class.
    /// </summary>
    public static class NewOrder
    {
        public const string Default = "newOrder";
        public const string View = "newOrder.view";
        public const string Edit = "newOrder.edit";
        public const string Cancel = "newOrder.cancel";
        public const string Confirmed = "newOrder.confirmed";
    }

    /// <summary>
    /// The class is named OfferProduct, but it stores "visitObject". It is a different group from
    /// ProductOffer, which stores "productOffer".
    /// </summary>
    public static class OfferProduct
    {
        public const string Default = "visitObject";
        public const string View = "visitObject.view";
        public const string Edit = "visitObject.edit";
        public const string Register = "visitObject.register";
        public const string Delete = "visitObject.delete";
        public const string ViewByCreate = "visitObject.viewByCreate";
        public const string ViewByAssign = "visitObject.viewByAssign";
    }

    /// <summary>
    /// Eight keys with no delete. It includes ViewList beside View and the view-by pair, plus
    /// viewAvaliableTime, spelled that way in both name and value.
    /// </summary>
    public static class Order
    {
        public const string Default = "order";
        public const string View = "order.view";
        public const string ViewList = "order.viewList";
        public const string Edit = "order.edit";
        public const string Register = "order.register";
        public const string ViewByCreate = "order.viewByCreate";
        public const string ViewByAssign = "order.viewByAssign";
        public const string ViewAvaliableTime = "order.viewAvaliableTime";
    }

    public static class OrderDaily
    {
        public const string Default = "orderDaily";
        public const string View = "orderDaily.view";
    }

    /// <summary>
    /// Shares the "invoices" prefix with Invoice and adds the only viewByAssign key under that
    /// prefix.
    /// </summary>
    public static class OrderInvoice
    {
        public const string Default = "invoices";
        public const string View = "invoices.view";
        public const string ViewByAssign = "invoices.viewByAssign";
    }

    public static class OrderManager
    {
        public const string Default = "orderManager";
        public const string View = "orderManager.view";
    }

    public static class OrderMap
    {
        public const string Default = "orderMap";
        public const string View = "orderMap.view";
    }

    /// <summary>
    /// Pending and Recall share the suffixes evaluation, orderNew and addToLead, each under its own
    /// prefix.
    /// </summary>
    public static class Pending
    {
        public const string Default = "pending";
        public const string View = "pending.view";
        public const string Evaluation = "pending.evaluation";
        public const string OrderNew = "pending.orderNew";
        public const string AddToLead = "pending.addToLead";
    }

    public static class Position
    {
        public const string Default = "positions";
        public const string View = "positions.view";
        public const string Edit = "positions.edit";
        public const string Register = "positions.register";
        public const string Delete = "positions.delete";
    }

    /// <summary>
    /// Holds only view-type keys: view, viewList and the view-by pair. There is no edit, register
    /// or delete.
    /// </summary>
    public static class PriceEval
    {
        public const string Default = "priceEval";
        public const string View = "priceEval.view";
        public const string ViewList = "priceEval.viewList";
        public const string ViewByCreate = "priceEval.viewByCreate";
        public const string ViewByAssign = "priceEval.viewByAssign";
    }

    /// <summary>
    /// Nine keys: the five-key shape plus updatePrice, export and the view-by pair.
    /// </summary>
    public static class PriceList
    {
        public const string Default = "priceList";
        public const string View = "priceList.view";
        public const string Edit = "priceList.edit";
        public const string Register = "priceList.register";
        public const string Delete = "priceList.delete";
        public const string UpdatePrice = "priceList.updatePrice";
        public const string Export = "priceList.export";
        public const string ViewByCreate = "priceList.viewByCreate";
        public const string ViewByAssign = "priceList.viewByAssign";
    }

    /// <summary>
    /// Plain five-key group under "productOffer", distinct from OfferProduct's "visitObject" keys.
    /// </summary>
    public static class ProductOffer
    {
        public const string Default = "productOffer";
        public const string View = "productOffer.view";
        public const string Edit = "productOffer.edit";
        public const string Delete = "productOffer.delete";
        public const string Register = "productOffer.register";
    }

    public static class Project
    {
        public const string Default = "projects";
        public const string View = "projects.view";
        public const string Edit = "projects.edit";
        public const string Register = "projects.register";
        public const string Delete = "projects.delete";
    }

    /// <summary>
    /// Six keys: Recall repeats Pending's three action suffixes and adds recallAction.
    /// </summary>
    public static class Recall
    {
        public const string Default = "recall";
        public const string View = "recall.view";
        public const string RecallAction = "recall.recallAction";
        public const string Evaluation = "recall.evaluation";
        public const string OrderNew = "recall.orderNew";
        public const string AddToLead = "recall.addToLead";
    }

    /// <summary>
    /// Four keys with cancel and assignTeam, mirroring Confirmed's and Urgented's action suffixes.
    /// </summary>
    public static class Reopen
    {
        public const string Default = "reopen";
        public const string View = "reopen.view";
        public const string Cancel = "reopen.cancel";
        public const string Assign = "reopen.assignTeam";
    }

    public static class ReportBuilder
    {
        public const string Default = "reportBuilder";
        public const string View = "reportBuilder.view";
    }

    /// <summary>
    /// Stored under "visits". There are eight keys, including detail alongside the view-by pair.
    /// </summary>
    public static class RepresentativeVisit
    {
        public const string Default = "visits";
        public const string View = "visits.view";
        public const string Edit = "visits.edit";
        public const string Register = "visits.register";
        public const string Delete = "visits.delete";
        public const string ViewByCreate = "visits.viewByCreate";
        public const string ViewByAssign = "visits.viewByAssign";
        public const string Detail = "visits.detail";
    }

    /// <summary>
    /// Stored under "visitPlan". There are nine keys, including changeStatus, copyPlan and the
    /// view-by pair.
    /// </summary>
    public static class RepresentativeVisitPlanMaste
    {
        public const string Default = "visitPlan";
        public const string View = "visitPlan.view";
        public const string Edit = "visitPlan.edit";
        public const string Register = "visitPlan.register";
        public const string Delete = "visitPlan.delete";
        public const string ViewByCreate = "visitPlan.viewByCreate";
        public const string ChangeStatus = "visitPlan.changeStatus";
        public const string CopyPlan = "visitPlan.copyPlan";
        public const string ViewByAssign = "visitPlan.viewByAssign";
    }

    /// <summary>
    /// The class name differs from its stored prefix "requestPersonSales". There are eight keys,
    /// including changeStatus.
    /// </summary>
    public static class RequestClientLimit
    {
        public const string Default = "requestPersonSales";
        public const string View = "requestPersonSales.view";
        public const string Edit = "requestPersonSales.edit";
        public const string ChangeStatus = "requestPersonSales.changeStatus";
        public const string Register = "requestPersonSales.register";
        public const string Delete = "requestPersonSales.delete";
        public const string ViewByCreate = "requestPersonSales.viewByCreate";
        public const string ViewByAssign = "requestPersonSales.viewByAssign";
    }

    /// <summary>
    /// Stored under "customerRequest". There are six keys with ViewByCreate but no ViewByAssign.
    /// </summary>
    public static class RequestCustomerOpen
    {
        public const string Default = "customerRequest";
        public const string View = "customerRequest.view";
        public const string Edit = "customerRequest.edit";
        public const string Register = "customerRequest.register";
        public const string Delete = "customerRequest.delete";
        public const string ViewByCreate = "customerRequest.viewByCreate";
    }

    /// <summary>
    /// Seven keys under "role", adding assignPermission and export to the five-key shape.
    /// </summary>
    public static class RoleP
    {
        public const string Default = "role";
        public const string View = "role.view";
        public const string Edit = "role.edit";
        public const string Register = "role.register";
        public const string Delete = "role.delete";
        public const string AssignPermission = "role.assignPermission";
        public const string Export = "role.export";
    }

    /// <summary>
    /// Nine keys under "salesInvoices": the five-key shape, two action keys and the view-by pair.
    /// </summary>
    public static class SalesInvoice
    {
        public const string Default = "salesInvoices";
        public const string View = "salesInvoices.view";
        public const string Edit = "salesInvoices.edit";
        public const string Register = "salesInvoices.register";
        public const string Delete = "salesInvoices.delete";
        public const string OdooSync = "salesInvoices.odooSync";
        public const string PrintPill = "salesInvoices.printPill";
        public const string ViewByCreate = "salesInvoices.viewByCreate";
        public const string ViewByAssign = "salesInvoices.viewByAssign";
    }

    /// <summary>
    /// Sixteen keys, the largest group. It has three view-by variants (viewByAssign,
    /// viewBySalesManager, viewByCreate) and no delete. SalesRequest repeats most of these
    /// suffixes.
    /// </summary>
    public static class SalesOrder
    {
        public const string Default = "salesOrder";
        public const string View = "salesOrder.view";
        public const string Edit = "salesOrder.edit";
        public const string Register = "salesOrder.register";
        public const string ViewByAssign = "salesOrder.viewByAssign";
        public const string ViewBySalesManager = "salesOrder.viewBySalesManager";
        public const string ViewByCreate = "salesOrder.viewByCreate";
        /// <summary>
        /// The member name starts lower case, unlike the others, so it is referenced exactly as
        /// written.
        /// </summary>
        public const string editTotalDiscont = "salesOrder.editTotalDiscont";
        public const string SendApproval = "salesOrder.sendApproval";
        public const string ChangeQuantity = "salesOrder.changeQuantity";
        public const string SendStore = "salesOrder.sendStore";
        public const string ReopenOrder = "salesOrder.reopenOrder";
        public const string ViewOrderCount = "salesOrder.viewOrderCount";
        public const string PrintItem = "salesOrder.printItem";
        public const string PrintPill = "salesOrder.printPill";
        public const string Cancel = "salesOrder.cancel";
    }

    /// <summary>
    /// Five keys under "salesOrderStore", whose text begins with SalesOrder's prefix "salesOrder".
    /// </summary>
    public static class SalesOrderStore
    {
        public const string Default = "salesOrderStore";
        public const string View = "salesOrderStore.view";
        public const string Prepare = "salesOrderStore.prepare";
        public const string AssignTrunk = "salesOrderStore.assignTrunk";
        public const string ViewByAssign = "salesOrderStore.viewByAssign";
    }

    /// <summary>
    /// Thirteen keys: SalesOrder's suffixes without sendStore, reopenOrder and viewOrderCount, each
    /// under "salesRequest".
    /// </summary>
    public static class SalesRequest
    {
        public const string Default = "salesRequest";
        public const string View = "salesRequest.view";
        public const string Edit = "salesRequest.edit";
        public const string Register = "salesRequest.register";
        public const string ViewByAssign = "salesRequest.viewByAssign";
        public const string ViewBySalesManager = "salesRequest.viewBySalesManager";
        public const string ViewByCreate = "salesRequest.viewByCreate";
        public const string editTotalDiscont = "salesRequest.editTotalDiscont";
        public const string SendApproval = "salesRequest.sendApproval";
        public const string ChangeQuantity = "salesRequest.changeQuantity";
        public const string PrintItem = "salesRequest.printItem";
        public const string PrintPill = "salesRequest.printPill";
        public const string Cancel = "salesRequest.cancel";
    }

    /// <summary>
    /// Six keys, adding export to the five-key shape.
    /// </summary>
    public static class SalesSetting
    {
        public const string Default = "salesSetting";
        public const string View = "salesSetting.view";
        public const string Edit = "salesSetting.edit";
        public const string Register = "salesSetting.register";
        public const string Delete = "salesSetting.delete";
        public const string Export = "salesSetting.export";
    }

    public static class Service
    {
        public const string Default = "service";
        public const string View = "service.view";
        public const string Edit = "service.edit";
        public const string Register = "service.register";
        public const string Delete = "service.delete";
    }

    public static class SetupData
    {
        public const string Default = "setupData";
        public const string View = "setupData.view";
        public const string Edit = "setupData.edit";
        public const string Register = "setupData.register";
        public const string Delete = "setupData.delete";
    }

    public static class SystemSchedule
    {
        public const string Default = "systemSchedule";
        public const string View = "systemSchedule.view";
        public const string Edit = "systemSchedule.edit";
        public const string Register = "systemSchedule.register";
        public const string Delete = "systemSchedule.delete";
    }

    /// <summary>
    /// Stored under "tasklist" with a lower-case l, while TicketSupport stores "ticketList" with an
    /// upper-case L. There are eight keys, with export and the view-by pair.
    /// </summary>
    public static class TaskP
    {
        public const string Default = "tasklist";
        public const string View = "tasklist.view";
        public const string Edit = "tasklist.edit";
        public const string Register = "tasklist.register";
        public const string Delete = "tasklist.delete";
        public const string Export = "tasklist.export";
        public const string ViewByCreate = "tasklist.viewByCreate";
        public const string ViewByAssign = "tasklist.viewByAssign";
    }

    /// <summary>
    /// The class name TaskPReport stores the prefix "taskReport".
    /// </summary>
    public static class TaskPReport
    {
        public const string Default = "taskReport";
        public const string View = "taskReport.view";
    }

    public static class TaskShift
    {
        public const string Default = "taskShift";
        public const string View = "taskShift.view";
        public const string Edit = "taskShift.edit";
        public const string Register = "taskShift.register";
        public const string Delete = "taskShift.delete";
    }

    public static class TaskTeam
    {
        public const string Default = "taskTeam";
        public const string View = "taskTeam.view";
    }

    public static class Team
    {
        public const string Default = "team";
        public const string View = "team.view";
        public const string Edit = "team.edit";
        public const string Register = "team.register";
        public const string Delete = "team.delete";
    }

    public static class TeamEmployee
    {
        public const string Default = "teamEmployee";
        public const string View = "teamEmployee.view";
        public const string Edit = "teamEmployee.edit";
        public const string Register = "teamEmployee.register";
        public const string Delete = "teamEmployee.delete";
    }

    /// <summary>
    /// The class name differs from its stored prefix "ticketList". This is the plain five-key
    /// group.
    /// </summary>
    public static class TicketSupport
    {
        public const string Default = "ticketList";
        public const string View = "ticketList.view";
        public const string Edit = "ticketList.edit";
        public const string Register = "ticketList.register";
        public const string Delete = "ticketList.delete";
    }

    /// <summary>
    /// Five keys: edit, cancel and assignTeam, with no register or delete.
    /// </summary>
    public static class Urgented
    {
        public const string Default = "urgented";
        public const string View = "urgented.view";
        public const string Edit = "urgented.edit";
        public const string Cancel = "urgented.cancel";
        public const string Assign = "urgented.assignTeam";
    }

    /// <summary>
    /// Eight keys under "user", adding loginAs, resetPassword and export to the five-key shape.
    /// </summary>
    public static class UserP
    {
        public const string Default = "user";
        public const string View = "user.view";
        public const string Edit = "user.edit";
        public const string Register = "user.register";
        public const string Delete = "user.delete";
        public const string LoginAs = "user.loginAs";
        public const string ResetPassword = "user.resetPassword";
        public const string Export = "user.export";
    }

    public static class WhatsAppSetting
    {
        public const string Default = "whatsAppSetting";
        public const string View = "whatsAppSetting.view";
        public const string Edit = "whatsAppSetting.edit";
        public const string Register = "whatsAppSetting.register";
        public const string Delete = "whatsAppSetting.delete";
    }

    public static class WorkTime
    {
        public const string Default = "workTime";
        public const string View = "workTime.view";
        public const string Edit = "workTime.edit";
        public const string Register = "workTime.register";
        public const string Delete = "workTime.delete";
    }
}
