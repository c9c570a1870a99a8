/*
 * Builds the application's permission catalogue by feeding (module, key) string pairs into an
 * IERPPermissionProvider. AddPermissions is the single entry point: it runs one private method per
 * module in a fixed sequence, and each method makes a flat series of AddPermission calls. Keys
 * follow a "feature.action" pattern such as "order.view" or "user.loginAs", with view, edit,
 * register and delete as the usual actions and extra actions added per feature. The provider is
 * the only collaborator and holds whatever results from the calls; this class keeps nothing but
 * the injected reference and the module-name constants.
 */
using Cyvato.Soldaro.Infrastructure.Services.Permission;

namespace Cyvato.Soldaro.Application.Permissions;

/// <summary>
/// Implements IApplicationPermissionProvider; constructing it only stores the provider, so no pair
/// is passed on until AddPermissions is called.
/// </summary>
public class ApplicationPermissionsProvider : IApplicationPermissionProvider
{
    #region [ Props ]
    /// <summary>
    /// Target of every AddPermission call; assigned once in the constructor and never changed, so
    /// one instance always writes to the same provider.
    /// </summary>
    private readonly IERPPermissionProvider _iERPPerPro;
    #endregion

    #region [ Constructor ]

    /// <summary>
    /// Module names passed as the first argument of AddPermission; a key's module comes from which
    /// constant the call uses, not from the key's prefix, so "setupData.view" is sent under
    /// "basicData".
    /// </summary>
    private const string BasicDataModule = "basicData";
    private const string TaskModule = "task";
    private const string CrmModule = "crm";
    private const string SecurityManagementModule = "securityManagement";
    private const string orderManagementModule = "orderManagement";
    private const string approvalModule = "approvals";
    /// <summary>
    /// Holds the same text as BasicDataModule, so a pair built with either constant carries an
    /// identical module name.
    /// </summary>
    private const string BasicData = "basicData";
    private const string HR = "hr";
    private const string TicketModule = "ticketSupport";
    /// <summary>
    /// Used only by SetSecurityManagement; there is no method of its own for this module.
    /// </summary>
    private const string statistics = "statistics";
    private const string Marketing = "marketing";
    private const string Sales = "sales";

    public ApplicationPermissionsProvider(IERPPermissionProvider IERPPermissionProvider)
    {
        _iERPPerPro = IERPPermissionProvider;
    }

    /// <summary>
    /// Runs each module method once, in this order, which only decides the order in which pairs
    /// reach the provider. Nothing here remembers an earlier run, so calling AddPermissions again
    /// sends every pair again.
    /// </summary>
    public void AddPermissions()
    {
        SetBasicDataModule();
        // The basicData pairs all come from SetLookupsModule, which uses the BasicDataModule
        // constant.
        SetLookupsModule();
        HRModule();
        SetTaskModule();
        SetOrderManagement();
        SetCrmModule();
        SetTicetSupportModule();
        SetApprovalModule();
        SetSalesModule();
        SetMarketingModule();
        // Runs last and also sends the three statistics pairs.
        SetSecurityManagement();

    }

    private void SetBasicDataModule()
    {

    }

    /// <summary>
    /// Sends 30 basicData pairs for setupData, service, item, city, integrations, systemSchedule,
    /// whatsAppSetting and banners; seven of these eight features get exactly view, edit, register
    /// and delete.
    /// </summary>
    private void SetLookupsModule()
    {
        // For example, this call hands the provider module "basicData" and key "setupData.view";
        // each string is passed as-is, so changing a literal changes the pair that is sent.
        _iERPPerPro.AddPermission(BasicDataModule, "setupData.view");
        _iERPPerPro.AddPermission(BasicDataModule, "setupData.edit");
        _iERPPerPro.AddPermission(BasicDataModule, "setupData.register");
        _iERPPerPro.AddPermission(BasicDataModule, "setupData.delete");

        _iERPPerPro.AddPermission(BasicDataModule, "service.view");
        _iERPPerPro.AddPermission(BasicDataModule, "service.edit");
        _iERPPerPro.AddPermission(BasicDataModule, "service.register");
        _iERPPerPro.AddPermission(BasicDataModule, "service.delete");

        _iERPPerPro.AddPermission(BasicDataModule, "item.view");
        _iERPPerPro.AddPermission(BasicDataModule, "item.edit");
        _iERPPerPro.AddPermission(BasicDataModule, "item.register");
        _iERPPerPro.AddPermission(BasicDataModule, "item.delete");

        _iERPPerPro.AddPermission(BasicDataModule, "city.view");
        _iERPPerPro.AddPermission(BasicDataModule, "city.edit");
        _iERPPerPro.AddPermission(BasicDataModule, "city.register");
        _iERPPerPro.AddPermission(BasicDataModule, "city.delete");

        // integrations gets only view and edit, with no register or delete key.
        _iERPPerPro.AddPermission(BasicDataModule, "integrations.view");
        _iERPPerPro.AddPermission(BasicDataModule, "integrations.edit");

        _iERPPerPro.AddPermission(BasicDataModule, "systemSchedule.view");
        _iERPPerPro.AddPermission(BasicDataModule, "systemSchedule.edit");
        _iERPPerPro.AddPermission(BasicDataModule, "systemSchedule.register");
        _iERPPerPro.AddPermission(BasicDataModule, "systemSchedule.delete");

        _iERPPerPro.AddPermission(BasicDataModule, "whatsAppSetting.view");
        _iERPPerPro.AddPermission(BasicDataModule, "whatsAppSetting.edit");
        _iERPPerPro.AddPermission(BasicDataModule, "whatsAppSetting.register");
        _iERPPerPro.AddPermission(BasicDataModule, "whatsAppSetting.delete");

        _iERPPerPro.AddPermission(BasicDataModule, "banners.view");
        _iERPPerPro.AddPermission(BasicDataModule, "banners.edit");
        _iERPPerPro.AddPermission(BasicDataModule, "banners.register");
        _iERPPerPro.AddPermission(BasicDataModule, "banners.delete");

    }

    /// <summary>
    /// Sends 40 hr pairs: ten features, each with exactly the four actions view, edit, register and
    /// delete, in that order.
    /// </summary>
    private void HRModule()
    {
        _iERPPerPro.AddPermission(HR, "employee.view");
        _iERPPerPro.AddPermission(HR, "employee.edit");
        _iERPPerPro.AddPermission(HR, "employee.register");
        _iERPPerPro.AddPermission(HR, "employee.delete");

        _iERPPerPro.AddPermission(HR, "team.view");
        _iERPPerPro.AddPermission(HR, "team.edit");
        _iERPPerPro.AddPermission(HR, "team.register");
        _iERPPerPro.AddPermission(HR, "team.delete");

        _iERPPerPro.AddPermission(HR, "teamEmployee.view");
        _iERPPerPro.AddPermission(HR, "teamEmployee.edit");
        _iERPPerPro.AddPermission(HR, "teamEmployee.register");
        _iERPPerPro.AddPermission(HR, "teamEmployee.delete");

        _iERPPerPro.AddPermission(HR, "workTime.view");
        _iERPPerPro.AddPermission(HR, "workTime.edit");
        _iERPPerPro.AddPermission(HR, "workTime.register");
        _iERPPerPro.AddPermission(HR, "workTime.delete");

        _iERPPerPro.AddPermission(HR, "employeeHoliday.view");
        _iERPPerPro.AddPermission(HR, "employeeHoliday.edit");
        _iERPPerPro.AddPermission(HR, "employeeHoliday.register");
        _iERPPerPro.AddPermission(HR, "employeeHoliday.delete");

        _iERPPerPro.AddPermission(HR, "employeeChangeShift.view");
        _iERPPerPro.AddPermission(HR, "employeeChangeShift.edit");
        _iERPPerPro.AddPermission(HR, "employeeChangeShift.register");
        _iERPPerPro.AddPermission(HR, "employeeChangeShift.delete");

        _iERPPerPro.AddPermission(HR, "departments.view");
        _iERPPerPro.AddPermission(HR, "departments.edit");
        _iERPPerPro.AddPermission(HR, "departments.register");
        _iERPPerPro.AddPermission(HR, "departments.delete");

        _iERPPerPro.AddPermission(HR, "positions.view");
        _iERPPerPro.AddPermission(HR, "positions.edit");
        _iERPPerPro.AddPermission(HR, "positions.register");
        _iERPPerPro.AddPermission(HR, "positions.delete");

        _iERPPerPro.AddPermission(HR, "channels.view");
        _iERPPerPro.AddPermission(HR, "channels.edit");
        _iERPPerPro.AddPermission(HR, "channels.register");
        _iERPPerPro.AddPermission(HR, "channels.delete");

        _iERPPerPro.AddPermission(HR, "projects.view");
        _iERPPerPro.AddPermission(HR, "projects.edit");
        _iERPPerPro.AddPermission(HR, "projects.register");
        _iERPPerPro.AddPermission(HR, "projects.delete");
    }

    /// <summary>
    /// Sends 13 task pairs; tasklist carries export, viewByCreate and viewByAssign on top of the
    /// four standard actions.
    /// </summary>
    private void SetTaskModule()
    {
        _iERPPerPro.AddPermission(TaskModule, "tasklist.view");
        _iERPPerPro.AddPermission(TaskModule, "tasklist.edit");
        _iERPPerPro.AddPermission(TaskModule, "tasklist.register");
        _iERPPerPro.AddPermission(TaskModule, "tasklist.delete");
        _iERPPerPro.AddPermission(TaskModule, "tasklist.export");
        _iERPPerPro.AddPermission(TaskModule, "tasklist.viewByCreate");
        _iERPPerPro.AddPermission(TaskModule, "tasklist.viewByAssign");

        // taskShift has just the four standard actions.
        _iERPPerPro.AddPermission(TaskModule, "taskShift.view");
        _iERPPerPro.AddPermission(TaskModule, "taskShift.edit");
        _iERPPerPro.AddPermission(TaskModule, "taskShift.register");
        _iERPPerPro.AddPermission(TaskModule, "taskShift.delete");

        // taskReport and taskTeam each get a single view key.
        _iERPPerPro.AddPermission(TaskModule, "taskReport.view");
        _iERPPerPro.AddPermission(TaskModule, "taskTeam.view");

    }

    /// <summary>
    /// Sends 48 orderManagement calls for expense items and orders, the order feature, a series of
    /// status-named groups and priceEval; the status groups each have their own action set instead
    /// of the standard four.
    /// </summary>
    private void SetOrderManagement()
    {
        _iERPPerPro.AddPermission(orderManagementModule, "expensesItems.view");
        _iERPPerPro.AddPermission(orderManagementModule, "expensesItems.edit");
        _iERPPerPro.AddPermission(orderManagementModule, "expensesItems.register");
        _iERPPerPro.AddPermission(orderManagementModule, "expensesItems.delete");

        _iERPPerPro.AddPermission(orderManagementModule, "expensesOrders.view");
        // expensesOrders has both view and viewList as separate keys, plus viewByCreate.
        _iERPPerPro.AddPermission(orderManagementModule, "expensesOrders.viewList");
        _iERPPerPro.AddPermission(orderManagementModule, "expensesOrders.edit");
        _iERPPerPro.AddPermission(orderManagementModule, "expensesOrders.register");
        _iERPPerPro.AddPermission(orderManagementModule, "expensesOrders.delete");
        _iERPPerPro.AddPermission(orderManagementModule, "expensesOrders.viewByCreate");

        // order has no delete key; viewAvaliableTime is passed with this exact spelling.
        _iERPPerPro.AddPermission(orderManagementModule, "order.viewAvaliableTime");
        _iERPPerPro.AddPermission(orderManagementModule, "order.view");
        _iERPPerPro.AddPermission(orderManagementModule, "order.edit");
        _iERPPerPro.AddPermission(orderManagementModule, "order.register");
        _iERPPerPro.AddPermission(orderManagementModule, "order.viewList");
        _iERPPerPro.AddPermission(orderManagementModule, "order.viewByAssign");
        _iERPPerPro.AddPermission(orderManagementModule, "order.viewByCreate");

        _iERPPerPro.AddPermission(orderManagementModule, "invoices.view");

        // Across newOrder, urgented, confirmed, assigned, completed, reopen and canceled, cancel
        // appears on every group except completed and canceled, assignTeam on urgented, confirmed
        // and reopen, and undo keys only on confirmed (undoOrder) and assigned (undoAssign).
        _iERPPerPro.AddPermission(orderManagementModule, "newOrder.view");
        _iERPPerPro.AddPermission(orderManagementModule, "newOrder.cancel");
        _iERPPerPro.AddPermission(orderManagementModule, "newOrder.edit");
        _iERPPerPro.AddPermission(orderManagementModule, "newOrder.confirmed");

        _iERPPerPro.AddPermission(orderManagementModule, "urgented.view");
        _iERPPerPro.AddPermission(orderManagementModule, "urgented.cancel");
        _iERPPerPro.AddPermission(orderManagementModule, "urgented.edit");
        _iERPPerPro.AddPermission(orderManagementModule, "urgented.assignTeam"); 

        _iERPPerPro.AddPermission(orderManagementModule, "confirmed.view");
        _iERPPerPro.AddPermission(orderManagementModule, "confirmed.cancel");
        _iERPPerPro.AddPermission(orderManagementModule, "confirmed.undoOrder");
        _iERPPerPro.AddPermission(orderManagementModule, "confirmed.assignTeam");

        // assigned has the widest set of the status groups: six keys including changeStatus and
        // finishedOrder.
        _iERPPerPro.AddPermission(orderManagementModule, "assigned.view");
        _iERPPerPro.AddPermission(orderManagementModule, "assigned.undoAssign");
        _iERPPerPro.AddPermission(orderManagementModule, "assigned.changeStatus");
        _iERPPerPro.AddPermission(orderManagementModule, "assigned.edit"); 
        _iERPPerPro.AddPermission(orderManagementModule, "assigned.cancel");
        _iERPPerPro.AddPermission(orderManagementModule, "assigned.finishedOrder");

        // completed has no cancel; its extra actions are print and reOpenOrder.
        _iERPPerPro.AddPermission(orderManagementModule, "completed.view");
        _iERPPerPro.AddPermission(orderManagementModule, "completed.print");
        _iERPPerPro.AddPermission(orderManagementModule, "completed.reOpenOrder");

        _iERPPerPro.AddPermission(orderManagementModule, "reopen.view");
        _iERPPerPro.AddPermission(orderManagementModule, "reopen.cancel"); 
        _iERPPerPro.AddPermission(orderManagementModule, "reopen.assignTeam");

        // canceled has only a view key.
        _iERPPerPro.AddPermission(orderManagementModule, "canceled.view");

        // priceEval mirrors the list-style keys: view, viewList, viewByCreate and viewByAssign,
        // with no edit, register or delete.
        _iERPPerPro.AddPermission(orderManagementModule, "priceEval.view");
        _iERPPerPro.AddPermission(orderManagementModule, "priceEval.viewList");
        _iERPPerPro.AddPermission(orderManagementModule, "priceEval.viewByCreate");
        _iERPPerPro.AddPermission(orderManagementModule, "priceEval.viewByAssign");

        // The same orderManagement/invoices.view pair was already sent earlier in this method, so
        // AddPermission receives it twice per run.
        _iERPPerPro.AddPermission(orderManagementModule, "invoices.view");
    }

    /// <summary>
    /// Sends 47 crm pairs for CrmCompanyClient, CrmClient, leads, clientAccount, pending, recall,
    /// serviceAfterSale, clientReview, clientReviewPrice, reviewstatistics and crmSetting.
    /// </summary>
    private void SetCrmModule()
    {
        // CrmCompanyClient and CrmClient keys start with an upper-case letter, unlike the
        // lower-camel keys elsewhere, and are passed exactly as written.
        _iERPPerPro.AddPermission(CrmModule, "CrmCompanyClient.view");
        _iERPPerPro.AddPermission(CrmModule, "CrmCompanyClient.edit");
        _iERPPerPro.AddPermission(CrmModule, "CrmCompanyClient.register");
        _iERPPerPro.AddPermission(CrmModule, "CrmCompanyClient.delete");
        _iERPPerPro.AddPermission(CrmModule, "CrmCompanyClient.viewByAssign");
        _iERPPerPro.AddPermission(CrmModule, "CrmCompanyClient.profile");
        _iERPPerPro.AddPermission(CrmModule, "CrmCompanyClient.active");
        // This literal ends in two spaces, so the key sent differs from
        // "CrmCompanyClient.completion" without them.
        _iERPPerPro.AddPermission(CrmModule, "CrmCompanyClient.completion  ");

        _iERPPerPro.AddPermission(CrmModule, "CrmClient.view");
        _iERPPerPro.AddPermission(CrmModule, "CrmClient.edit");
        _iERPPerPro.AddPermission(CrmModule, "CrmClient.register");
        _iERPPerPro.AddPermission(CrmModule, "CrmClient.delete");
        _iERPPerPro.AddPermission(CrmModule, "CrmClient.profile");
        _iERPPerPro.AddPermission(CrmModule, "CrmClient.viewByAssign");

        // leads has the four standard actions plus viewByCreate.
        _iERPPerPro.AddPermission(CrmModule, "leads.view");
        _iERPPerPro.AddPermission(CrmModule, "leads.edit");
        _iERPPerPro.AddPermission(CrmModule, "leads.register");
        _iERPPerPro.AddPermission(CrmModule, "leads.delete");
        _iERPPerPro.AddPermission(CrmModule, "leads.viewByCreate");

        _iERPPerPro.AddPermission(CrmModule, "clientAccount.view");
        // clientAccount uses update and updateAll instead of edit, and has no register or delete.
        _iERPPerPro.AddPermission(CrmModule, "clientAccount.update");
        _iERPPerPro.AddPermission(CrmModule, "clientAccount.updateAll");
        _iERPPerPro.AddPermission(CrmModule, "clientAccount.viewByAssign");

        // pending and recall share evaluation, orderNew and addToLead; only recall adds
        // recallAction.
        _iERPPerPro.AddPermission(CrmModule, "pending.view");
        _iERPPerPro.AddPermission(CrmModule, "pending.evaluation");
        _iERPPerPro.AddPermission(CrmModule, "pending.orderNew");
        _iERPPerPro.AddPermission(CrmModule, "pending.addToLead");

        _iERPPerPro.AddPermission(CrmModule, "recall.view");
        _iERPPerPro.AddPermission(CrmModule, "recall.evaluation");
        _iERPPerPro.AddPermission(CrmModule, "recall.orderNew");
        _iERPPerPro.AddPermission(CrmModule, "recall.addToLead");
        _iERPPerPro.AddPermission(CrmModule, "recall.recallAction");

        // serviceAfterSale has view, register and viewByCreate, with no edit or delete.
        _iERPPerPro.AddPermission(CrmModule, "serviceAfterSale.view");
        _iERPPerPro.AddPermission(CrmModule, "serviceAfterSale.register");
        _iERPPerPro.AddPermission(CrmModule, "serviceAfterSale.viewByCreate");

        _iERPPerPro.AddPermission(CrmModule, "clientReview.view");
        _iERPPerPro.AddPermission(CrmModule, "clientReview.edit");
        _iERPPerPro.AddPermission(CrmModule, "clientReview.register");
        _iERPPerPro.AddPermission(CrmModule, "clientReview.delete");
        _iERPPerPro.AddPermission(CrmModule, "clientReview.viewByCreate");

        // clientReviewPrice is view-only, with a viewByCreate variant.
        _iERPPerPro.AddPermission(CrmModule, "clientReviewPrice.view");
        _iERPPerPro.AddPermission(CrmModule, "clientReviewPrice.viewByCreate");

        _iERPPerPro.AddPermission(CrmModule, "reviewstatistics.view");

        // crmSetting gets the four standard actions.
        _iERPPerPro.AddPermission(CrmModule, "crmSetting.view");
        _iERPPerPro.AddPermission(CrmModule, "crmSetting.edit");
        _iERPPerPro.AddPermission(CrmModule, "crmSetting.register");
        _iERPPerPro.AddPermission(CrmModule, "crmSetting.delete");
    }

    /// <summary>
    /// Sends 13 securityManagement pairs for user and role, then three pairs under the statistics
    /// module.
    /// </summary>
    private void SetSecurityManagement()
    {
        _iERPPerPro.AddPermission(SecurityManagementModule, "user.view");
        _iERPPerPro.AddPermission(SecurityManagementModule, "user.edit");
        _iERPPerPro.AddPermission(SecurityManagementModule, "user.register");
        _iERPPerPro.AddPermission(SecurityManagementModule, "user.delete");
        // loginAs and resetPassword are their own keys, distinct from user.edit.
        _iERPPerPro.AddPermission(SecurityManagementModule, "user.loginAs");
        _iERPPerPro.AddPermission(SecurityManagementModule, "user.resetPassword");
        // user and role each have an export key.
        _iERPPerPro.AddPermission(SecurityManagementModule, "user.export");


        _iERPPerPro.AddPermission(SecurityManagementModule, "role.view");
        _iERPPerPro.AddPermission(SecurityManagementModule, "role.edit");
        _iERPPerPro.AddPermission(SecurityManagementModule, "role.register");
        _iERPPerPro.AddPermission(SecurityManagementModule, "role.delete");
        // role.assignPermission is a separate key from role.edit.
        _iERPPerPro.AddPermission(SecurityManagementModule, "role.assignPermission");
        _iERPPerPro.AddPermission(SecurityManagementModule, "role.export");

        // These three go under the statistics module rather than securityManagement, and this
        // method is the only place they are sent.
        _iERPPerPro.AddPermission(statistics, "orderManager.view");
        _iERPPerPro.AddPermission(statistics, "orderDaily.view");
        _iERPPerPro.AddPermission(statistics, "reportBuilder.view");


    }

    /// <summary>
    /// Sends 11 approvals pairs: the four standard actions for approvalSettings and, for
    /// approvalRequests, those four plus viewByCreate, viewByAssign and pendingSteps.
    /// </summary>
    private void SetApprovalModule()
    {
        _iERPPerPro.AddPermission(approvalModule, "approvalSettings.view");
        _iERPPerPro.AddPermission(approvalModule, "approvalSettings.edit");
        _iERPPerPro.AddPermission(approvalModule, "approvalSettings.register");
        _iERPPerPro.AddPermission(approvalModule, "approvalSettings.delete");

        _iERPPerPro.AddPermission(approvalModule, "approvalRequests.view");
        _iERPPerPro.AddPermission(approvalModule, "approvalRequests.edit");
        _iERPPerPro.AddPermission(approvalModule, "approvalRequests.register");
        _iERPPerPro.AddPermission(approvalModule, "approvalRequests.delete");
        _iERPPerPro.AddPermission(approvalModule, "approvalRequests.viewByCreate");
        _iERPPerPro.AddPermission(approvalModule, "approvalRequests.viewByAssign");
        _iERPPerPro.AddPermission(approvalModule, "approvalRequests.pendingSteps");

    }

    /// <summary>
    /// Sends the four standard actions for ticketList under the ticketSupport module.
    /// </summary>
    private void SetTicetSupportModule()
    {
        _iERPPerPro.AddPermission(TicketModule, "ticketList.view");
        _iERPPerPro.AddPermission(TicketModule, "ticketList.edit");
        _iERPPerPro.AddPermission(TicketModule, "ticketList.register");
        _iERPPerPro.AddPermission(TicketModule, "ticketList.delete");
    }

    /// <summary>
    /// Sends 82 sales pairs, the largest group, covering salesOrder, salesRequest, salesOrderStore,
    /// clientCollection, salesInvoices, requestPersonSales, customerRequest, assignTruckOrder,
    /// priceList, salesSetting, visitPlan and visits.
    /// </summary>
    private void SetSalesModule()
    {
        // salesOrder and salesRequest share twelve actions and neither has delete; only salesOrder
        // adds sendStore, reopenOrder and viewOrderCount.
        _iERPPerPro.AddPermission(Sales, "salesOrder.sendApproval");
        _iERPPerPro.AddPermission(Sales, "salesOrder.sendStore");
        _iERPPerPro.AddPermission(Sales, "salesOrder.reopenOrder");
        _iERPPerPro.AddPermission(Sales, "salesOrder.changeQuantity");
        _iERPPerPro.AddPermission(Sales, "salesOrder.printItem");
        _iERPPerPro.AddPermission(Sales, "salesOrder.printPill");
        _iERPPerPro.AddPermission(Sales, "salesOrder.cancel");
        _iERPPerPro.AddPermission(Sales, "salesOrder.view");
        _iERPPerPro.AddPermission(Sales, "salesOrder.edit");
        _iERPPerPro.AddPermission(Sales, "salesOrder.register");
        _iERPPerPro.AddPermission(Sales, "salesOrder.viewByAssign");
        _iERPPerPro.AddPermission(Sales, "salesOrder.viewBySalesManager");
        _iERPPerPro.AddPermission(Sales, "salesOrder.viewByCreate");
        // editTotalDiscont and printPill are passed with these exact spellings.
        _iERPPerPro.AddPermission(Sales, "salesOrder.editTotalDiscont");
        _iERPPerPro.AddPermission(Sales, "salesOrder.viewOrderCount");

        _iERPPerPro.AddPermission(Sales, "salesRequest.sendApproval");
        _iERPPerPro.AddPermission(Sales, "salesRequest.changeQuantity");
        _iERPPerPro.AddPermission(Sales, "salesRequest.printItem");
        _iERPPerPro.AddPermission(Sales, "salesRequest.printPill");
        _iERPPerPro.AddPermission(Sales, "salesRequest.cancel");
        _iERPPerPro.AddPermission(Sales, "salesRequest.view");
        _iERPPerPro.AddPermission(Sales, "salesRequest.edit");
        _iERPPerPro.AddPermission(Sales, "salesRequest.register");
        _iERPPerPro.AddPermission(Sales, "salesRequest.viewByAssign");
        _iERPPerPro.AddPermission(Sales, "salesRequest.viewBySalesManager");
        _iERPPerPro.AddPermission(Sales, "salesRequest.viewByCreate");
        _iERPPerPro.AddPermission(Sales, "salesRequest.editTotalDiscont");

        // salesOrderStore has no edit, register or delete; its keys are view, prepare, assignTrunk
        // and viewByAssign.
        _iERPPerPro.AddPermission(Sales, "salesOrderStore.view");
        _iERPPerPro.AddPermission(Sales, "salesOrderStore.prepare");
        _iERPPerPro.AddPermission(Sales, "salesOrderStore.assignTrunk");
        _iERPPerPro.AddPermission(Sales, "salesOrderStore.viewByAssign");

        // clientCollection has the four standard actions plus viewByCreate.
        _iERPPerPro.AddPermission(Sales, "clientCollection.view");
        _iERPPerPro.AddPermission(Sales, "clientCollection.edit");
        _iERPPerPro.AddPermission(Sales, "clientCollection.register");
        _iERPPerPro.AddPermission(Sales, "clientCollection.delete");
        _iERPPerPro.AddPermission(Sales, "clientCollection.viewByCreate");

        // salesInvoices adds viewByAssign, odooSync and printPill to the four standard actions.
        _iERPPerPro.AddPermission(Sales, "salesInvoices.view");
        _iERPPerPro.AddPermission(Sales, "salesInvoices.viewByAssign");
        _iERPPerPro.AddPermission(Sales, "salesInvoices.edit");
        _iERPPerPro.AddPermission(Sales, "salesInvoices.register");
        _iERPPerPro.AddPermission(Sales, "salesInvoices.delete");
        _iERPPerPro.AddPermission(Sales, "salesInvoices.odooSync");
        _iERPPerPro.AddPermission(Sales, "salesInvoices.printPill");

        // requestPersonSales adds viewByCreate and changeStatus; customerRequest below has the
        // same set minus changeStatus.
        _iERPPerPro.AddPermission(Sales, "requestPersonSales.view");
        _iERPPerPro.AddPermission(Sales, "requestPersonSales.edit");
        _iERPPerPro.AddPermission(Sales, "requestPersonSales.viewByCreate");
        _iERPPerPro.AddPermission(Sales, "requestPersonSales.register");
        _iERPPerPro.AddPermission(Sales, "requestPersonSales.delete");
        _iERPPerPro.AddPermission(Sales, "requestPersonSales.changeStatus");

        _iERPPerPro.AddPermission(Sales, "customerRequest.view");
        _iERPPerPro.AddPermission(Sales, "customerRequest.edit");
        _iERPPerPro.AddPermission(Sales, "customerRequest.viewByCreate");
        _iERPPerPro.AddPermission(Sales, "customerRequest.register");
        _iERPPerPro.AddPermission(Sales, "customerRequest.delete");

        // assignTruckOrder has no edit, register or delete; its keys are view, finish,
        // changeStatus, viewByAssign and print.
        _iERPPerPro.AddPermission(Sales, "assignTruckOrder.view");
        _iERPPerPro.AddPermission(Sales, "assignTruckOrder.finish");
        _iERPPerPro.AddPermission(Sales, "assignTruckOrder.changeStatus");
        _iERPPerPro.AddPermission(Sales, "assignTruckOrder.viewByAssign");
        _iERPPerPro.AddPermission(Sales, "assignTruckOrder.print");

        // priceList.updatePrice is a separate key next to priceList.edit.
        _iERPPerPro.AddPermission(Sales, "priceList.view");
        _iERPPerPro.AddPermission(Sales, "priceList.edit");
        _iERPPerPro.AddPermission(Sales, "priceList.register");
        _iERPPerPro.AddPermission(Sales, "priceList.delete");
        _iERPPerPro.AddPermission(Sales, "priceList.updatePrice");

        // salesSetting gets only the four standard actions.
        _iERPPerPro.AddPermission(Sales, "salesSetting.view");
        _iERPPerPro.AddPermission(Sales, "salesSetting.edit");
        _iERPPerPro.AddPermission(Sales, "salesSetting.register");
        _iERPPerPro.AddPermission(Sales, "salesSetting.delete");


        // visitPlan adds viewByCreate, copyPlan and changeStatus; visits adds viewByCreate,
        // viewByAssign and detail.
        _iERPPerPro.AddPermission(Sales, "visitPlan.view");
        _iERPPerPro.AddPermission(Sales, "visitPlan.edit");
        _iERPPerPro.AddPermission(Sales, "visitPlan.register");
        _iERPPerPro.AddPermission(Sales, "visitPlan.delete");
        _iERPPerPro.AddPermission(Sales, "visitPlan.viewByCreate");
        _iERPPerPro.AddPermission(Sales, "visitPlan.copyPlan");
        _iERPPerPro.AddPermission(Sales, "visitPlan.changeStatus");

        _iERPPerPro.AddPermission(Sales, "visits.view");
        _iERPPerPro.AddPermission(Sales, "visits.edit");
        _iERPPerPro.AddPermission(Sales, "visits.register");
        _iERPPerPro.AddPermission(Sales, "visits.delete");
        _iERPPerPro.AddPermission(Sales, "visits.viewByCreate");
        _iERPPerPro.AddPermission(Sales, "visits.viewByAssign");
        _iERPPerPro.AddPermission(Sales, "visits.detail");

    }

    /// <summary>
    /// Sends the four standard actions for productOffer under the marketing module; AddPermissions
    /// runs it after the sales method.
    /// </summary>
    private void SetMarketingModule()
    {      
        _iERPPerPro.AddPermission(Marketing, "productOffer.view");
        _iERPPerPro.AddPermission(Marketing, "productOffer.edit");
        _iERPPerPro.AddPermission(Marketing, "productOffer.register");
        _iERPPerPro.AddPermission(Marketing, "productOffer.delete");
    }

    #endregion
}
