/*
 * Gathers on one interface a get-only IRepositoryApp<T> property for each of many entity types,
 * drawn from the Lookup, Hr, Soldaro, Order, TaskModule, Crm, Invoice, Evaluation, Stores, Sales,
 * Finance, Marketing, Customers, BasicData, Integration and Identity.Management namespaces.
 * Alongside them sit BeginTransactionAsync, which hands back the ITransaction declared next to
 * IJobUOW, and asynchronous and synchronous save calls. Because every repository is a get-only
 * property, the implementation decides how each one is built, and callers cannot replace one
 * through this interface.
 */
using Cyvato.Soldaro.Application.Business.Hr;
using Cyvato.Soldaro.Application.Business.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Identity.Management;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using static Cyvato.Soldaro.Core.Entities.Finance.ClientCollection;
using static Cyvato.Soldaro.Core.Entities.Finance.InvoiceMaster;
using static Cyvato.Soldaro.Core.Entities.Sales.Visit.VisitCancelReason;
using static Cyvato.Soldaro.Core.Entities.Sales.Visit.VisitRescheduleReason;
namespace Cyvato.Soldaro.Application.IUOW
{
    /// <summary>
    /// The using static directives above bring the nested types and static members of
    /// ClientCollection, InvoiceMaster, VisitCancelReason and VisitRescheduleReason into scope
    /// beside the namespace imports. The fully qualified type names on the properties keep each
    /// entity unambiguous whatever those imports add.
    /// </summary>
    public interface ICommonUOW
    {
        /// <summary>
        /// Typed over TbAgentAddStatus, the same entity type as AgentAddStatusRepo further down, so
        /// a caller gets an IRepositoryApp of the same type from either property.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.TbAgentAddStatus> AgentStatusRepo { get; }
        /// <summary>
        /// City, region and channel come from the Lookup namespace; Region has no Tb prefix, so the
        /// type name must be used exactly as declared.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbCity> CityRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.Region> RegionRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbChannel> ChannelRepo { get; }
       IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.TbAgentAddStatus> AgentAddStatusRepo { get; }
       /// <summary>
       /// TbAgent is also exposed by IJobUOW under the same name, AgentRepo.
       /// </summary>
       IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.TbAgent> AgentRepo { get; }
     /// <summary>
     /// TbAgentLocation sits in the Soldaro namespace, not in Hr like the agent types around it, so
     /// only the full name tells them apart.
     /// </summary>
     IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbAgentLocation> AgentLocationRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbTeam> TeamRepo { get; }

        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbServiceCategory> ServiceCategoryRepo { get; }

        /// <summary>
        /// TbWorkTime and TbTeamWorkTime also appear in IJobUOW as TbWorkTimeRepo and
        /// TbTeamWorkTimeRepo. Code moving between the two interfaces must use the property names
        /// of the one it holds.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbWorkTime> WorkTimeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbTeamWorkTime> TeamWorkTimeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbTeamServiceCategory> TeamServiceCategoryRepo { get; }
        /// <summary>
        /// OrderDetailVM is a view over the order tables (Data/Views.sql of the Infrastructure
        /// part); its repository reads it like the rest.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.OrderDetailVM> OrderDetailRepo { get; }
        /// <summary>
        /// TbOrder, TbOrderTeam and TbTeam are also exposed by IJobUOW, there with Tb-prefixed
        /// property names: TbOrderRepo, TbOrderTeamRepo and TbTeamRepo.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbOrder> OrderRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbOrderReview> OrderReviewRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbOrderTeam> OrderTeamRepo { get; }
        /// <summary>
        /// TeamDayOff comes from the Hr namespace even though it sits among the order repositories;
        /// the namespace in the full name, not the position in this list, identifies the entity.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.TeamDayOff> TeamDayOffRepo { get; }

        /// <summary>
        /// TbServiceType, TbService and ServiceUnit are Lookup entities, while TbOrderService
        /// belongs to Order; ServiceImage further down is a Lookup entity as well.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbServiceType> ServiceTypeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbTeamEmployee> TeamEmployeeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbService> ServiceRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.ServiceUnit> ServiceUnitRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbOrderService> OrderServiceRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbReturnReason> ReturnReasonRepo { get; }
        /// <summary>
        /// TbPaymentType is an Order entity placed among Lookup ones; TbOrderPayment, declared
        /// later, is in the same Order namespace.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbPaymentType> PaymentTypeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbExpensesItem> ExpensesItemRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbEmployee> EmployeeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbDistrict> DistrictRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbCancelReason> CancelReasonRepo { get; }
        /// <summary>
        /// EmployeeChangeShift and EmployeeHoliday are exposed here and in IJobUOW under identical
        /// property names. Shift comes from TaskModule and is called ShiftRepo in both interfaces.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.EmployeeChangeShift> EmployeeChangeShiftRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.Shift> ShiftRepo { get; }

        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.EmployeeHoliday> EmployeeHolidayRepo { get; }
        /// <summary>
        /// Apart from UserRepo, which is typed over Soldaro.TbUser, the repositories from here to
        /// ProjectRepo are all TaskModule entities. TaskMaster is also exposed by IJobUOW as
        /// TaskMasterRepo.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.JobSchedule> JobScheduleRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.ShiftUser> ShiftUserRepo { get; }
        /// <summary>
        /// The same TbUser entity type is exposed by IJobUOW as TbUserRepo.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbUser> UserRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.ShiftTimeWork> ShiftTimeWorkRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.TaskProcess> TaskProcessRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.TaskDetail> TaskDetailRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.TaskTrack> TaskTrackRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.TaskMaster> TaskMasterRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.TaskMasterFollower> TaskMasterFollowerRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.TaskMasterAssignee> TaskMasterAssigneeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.Project> ProjectRepo { get; }
        /// <summary>
        /// Like ShiftRepo and TaskMasterRepo, GeneralSetting is exposed under the same property
        /// name in both interfaces.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.BasicData.GeneralSetting> GeneralSettingRepo { get; }
        /// <summary>
        /// The Crm entities in this stretch, from ClientReviewFinalResult to
        /// ClientReviewActionDoing and including Leads, are interleaved with Invoice and Order
        /// ones. To find a repository, go by namespace rather than position.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Crm.ClientReviewFinalResult> ClientReviewFinalResultRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Crm.ReviewQuestion> ReviewQuestionRepo { get; }
        /// <summary>
        /// TbInvoice, TbInvoiceService, VwInvoice and TbInvoiceAttachImage all come from the
        /// Invoice namespace. They are separate from the Finance InvoiceMaster family declared
        /// later.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Invoice.TbInvoice> InvoiceRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Invoice.TbInvoiceService> InvoiceServiceRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbOrderPayment> OrderPaymentRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Crm.Leads> LeadsRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbPending> PendingRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Crm.ClientReview> ClientReviewRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Crm.ClientReviewTrack> ClientReviewTrackRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Crm.ClientReviewAnswer> ClientReviewAnswerRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Crm.ClientReviewActionDoing> ClientReviewActionDoingRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.ServiceImage> ServiceImageRepo { get; }
        /// <summary>
        /// WhatsApp here is the Integration entity type; the full name separates it from the
        /// BasicData WhatsAppTemplate repository a few lines below.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Integration.WhatsApp> WhatsAppRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.BasicData.TbBanner> BannerRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbExpensesOrder> ExpensesOrderRepo { get; }
        /// <summary>
        /// The three Tb-prefixed evaluation repositories are Evaluation entities, while
        /// VwEvaluation is in the Soldaro namespace.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Evaluation.TbEvaluation> EvaluationRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Evaluation.TbEvaluationService> EvaluationServiceRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Evaluation.TbEvaluationFinish> EvaluationFinishRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.VwEvaluation> VwEvaluationRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Invoice.VwInvoice> VwInvoiceRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbOrderLocation> OrderLocationRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.BasicData.WhatsAppTemplate> WhatsAppTemplateRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbOrderTeamEmployee> OrderTeamEmployeeRepo { get; }
        /// <summary>
        /// Stores entities start here and recur through the stocking, approval, unit and item-group
        /// repositories, interleaved with entities from other namespaces; every Approval-prefixed
        /// type is a Stores type.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.Store> StoreRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.StoreItem> StoreItemRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.ApprovalTransactionType> ApprovalTransactionTypeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.ApprovalSetting> ApprovalSettingRepo { get; }
        /// <summary>
        /// Targets are split by namespace: OrderTarget is an Order entity, while TeamTarget and
        /// EmployeeTarget are Hr entities.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.OrderTarget> OrderTargetRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.TeamTarget> TeamTargetRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.EmployeeTarget> EmployeeTargetRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.OrderTracker> OrderTrackerRepo { get; }
        /// <summary>
        /// UserLocation comes from Identity.Management, apart from the Soldaro TbAgentLocation and
        /// the Order TbOrderLocation repositories.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Identity.Management.UserLocation> UserLocationRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.StockingMaster> StockingMasterRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.StockingDetail> StockingDetailRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Invoice.TbInvoiceAttachImage> TbInvoiceAttachImageRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.ApprovalSettingStep> ApprovalSettingStepRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.ApprovalStep> ApprovalStepRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.ApprovalRequest> ApprovalRequestRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.ApprovalRequestStep> ApprovalRequestStepRepo { get; }
        /// <summary>
        /// Department, Position, PositionName and ClientGroup are Hr entities;
        /// TbClientOrganizationType and TbClientStatus near the end are Hr entities too.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.Department> DepartmentRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.Position> PositionRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.PositionName> PositionNameRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.ClientGroup> ClientGroupRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.Unit> UnitRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.ItemGroup> ItemGroupRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Stores.StoreItemUnit> StoreItemUnitRepo { get; }
        /// <summary>
        /// TicketComment and TaskAttachment return to the TaskModule namespace after the Stores
        /// block.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.TicketComment> TicketCommentRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.TaskAttachment> TaskAttachmentRepo { get; }
        /// <summary>
        /// Sales, Finance, Customers and Marketing repositories follow, mixed together;
        /// ClientCollection and InvoiceMaster are the Finance classes whose nested types the using
        /// static directives import.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.OfferOrderMaster> OfferOrderMasterRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.OfferOrderHistory> OfferOrderHistoryRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.OfferOrderDetail> OfferOrderDetailRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.ShippingTruck> ShippingTruckRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Finance.InvoiceMaster> InvoiceMasterRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Finance.InvoicePayment> InvoicePaymentRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.RequestPersonSales> RequestPersonSalesRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Finance.ClientCollection> ClientCollectionRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.PriceListMaster> PriceListMasterRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.PriceListDetail> PriceListDetailRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.SalesOrderReceivedMaster> SalesOrderReceivedMasterRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.SalesOrderReceivedDetail> SalesOrderReceivedDetailRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Finance.InvoiceMasterAttachment> InvoiceMasterAttachmentRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Customers.CustomerRequest> CustomerRequestRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.VisitType> VisitTypeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.VisitObjective> VisitObjectiveRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.RepresentativeVisitPlanDetail> RepresentativeVisitPlanDetailRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.RepresentativeVisitPlanMaster> RepresentativeVisitPlanMasterRepo { get; }
        /// <summary>
        /// VisitCategory, VisitCancelReason and VisitRescheduleReason live in the nested
        /// Sales.Visit namespace, while the other visit types sit directly in Sales.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.Visit.VisitCategory> VisitCategoryRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Marketing.ProductOffer> ProductOfferRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Marketing.ProductOfferService> ProductOfferServiceRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.VisitObjectivePlan> VisitObjectivePlanRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.SalesRequestMaster> SalesRequestMasterRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.SalesRequestDetail> SalesRequestDetailRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.Visit.VisitCancelReason> VisitCancelReasonRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.Visit.VisitRescheduleReason> VisitRescheduleReasonRepo { get; }
        /// <summary>
        /// Branch, FiscalPosition and TaxesID are Lookup entities without the Tb prefix that TbCity
        /// and TbDistrict carry.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.Branch> BranchRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.FiscalPosition> FiscalPositionRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TaxesID> TaxesIDRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Sales.VisitComment> VisitCommentRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.TbClientOrganizationType> ClientOrganizationTypeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.TbClientStatus> ClientStatusRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbWorkflow> WorkflowRepo { get; }
        /// <summary>
        /// Returns the ITransaction declared alongside IJobUOW. It is both IDisposable and
        /// IAsyncDisposable, so a caller can scope it with await using and choose between
        /// CommitAsync and RollbackAsync inside that scope.
        /// </summary>
        Task<ITransaction> BeginTransactionAsync();
        /// <summary>
        /// Asynchronous save returning Task&lt;int&gt;; IJobUOW offers only this asynchronous form,
        /// not the synchronous one below.
        /// </summary>
        Task<int> SaveAllAsync();
        /// <summary>
        /// Synchronous counterpart of SaveAllAsync; it blocks the calling thread until it returns,
        /// so asynchronous callers should prefer SaveAllAsync.
        /// </summary>
        int SaveAll();
    }
}
