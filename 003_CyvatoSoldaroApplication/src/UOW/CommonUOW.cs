/*
 * Gives application code one place to reach a generic repository for each entity type, and to save
 * or run a transaction against a single AppDbContext. Each repository property returns its public
 * field if a caller has set it. Otherwise it builds a new RepositoryApp over the shared context
 * and logger, so every repository works on the same change tracker. SaveAll and SaveAllAsync
 * commit whatever that context holds, turning any exception into a logged error and a return of 0.
 * BeginTransactionAsync opens a database transaction on the same context and returns it wrapped in
 * a private adapter, which commits, rolls back and disposes it.
 */
using Microsoft.EntityFrameworkCore.Storage;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.Business.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Management;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Marketing;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Repository;

namespace Cyvato.Soldaro.Application.UOW
{
    /// <summary>
    /// Unit of work over one AppDbContext. Its instance holds the only context reference that the
    /// repository properties, the save methods and the transaction method use, so work done through
    /// any of them meets in the same change tracker. Each entity type follows the same pattern: a
    /// public settable field, then a read-only property that falls back to a fresh RepositoryApp
    /// when that field is null.
    /// </summary>
    public class CommonUOW : ICommonUOW
    {
        /// <summary>
        /// The one context handed to every repository created below and to the save and transaction
        /// methods. It is assigned only in the constructor, so all repositories obtained from one
        /// CommonUOW instance share it. This is what lets a single SaveAll call persist changes
        /// made through several different repository properties.
        /// </summary>
        private AppDbContext _Context;
        /// <summary>
        /// Public, and never assigned inside this class, so it stays null unless a caller sets it
        /// directly, for example to supply a substitute repository. While it is null, the property
        /// below supplies the repository.
        /// </summary>
        public IRepositoryApp<TbAgentAddStatus> _AgentStatusRepo;
        /// <summary>
        /// The null-coalescing operator does not store the new repository in the field. While the
        /// field is null, every read of this property constructs a new RepositoryApp, and two reads
        /// return two different objects. Both objects are built over the same _Context, so anything
        /// they track is still saved together.
        /// </summary>
        public IRepositoryApp<TbAgentAddStatus> AgentStatusRepo => _AgentStatusRepo ?? new RepositoryApp<TbAgentAddStatus>(_Context, _iLogCustom);
        public IRepositoryApp<TbAgent> _AgentRepo;
        public IRepositoryApp<TbAgent> AgentRepo => _AgentRepo ?? new RepositoryApp<TbAgent>(_Context, _iLogCustom);
        /// <summary>
        /// The field name differs from the property name it backs, so code that wants to preset
        /// AgentLocationRepo must assign this field by its exact name.
        /// </summary>
        public IRepositoryApp<TbAgentLocation> _AgentLocationAgentRepoRepo;
        public IRepositoryApp<TbAgentLocation> AgentLocationRepo => _AgentLocationAgentRepoRepo ?? new RepositoryApp<TbAgentLocation>(_Context, _iLogCustom);
        public IRepositoryApp<TbTeam> _TeamRepo;
        public IRepositoryApp<TbTeam> TeamRepo => _TeamRepo ?? new RepositoryApp<TbTeam>(_Context, _iLogCustom);
        public IRepositoryApp<TbServiceCategory> _ServiceCategoryRepo;
        public IRepositoryApp<TbServiceCategory> ServiceCategoryRepo => _ServiceCategoryRepo ?? new RepositoryApp<TbServiceCategory>(_Context, _iLogCustom);
        public IRepositoryApp<TbWorkTime> _WorkTimeRepo;
        public IRepositoryApp<TbWorkTime> WorkTimeRepo => _WorkTimeRepo ?? new RepositoryApp<TbWorkTime>(_Context, _iLogCustom);
        public IRepositoryApp<TbTeamWorkTime> _TeamWorkTimeRepo;
        public IRepositoryApp<TbTeamWorkTime> TeamWorkTimeRepo => _TeamWorkTimeRepo ?? new RepositoryApp<TbTeamWorkTime>(_Context, _iLogCustom);
        public IRepositoryApp<TbTeamServiceCategory> _TeamServiceCategoryRepo;
        public IRepositoryApp<TbTeamServiceCategory> TeamServiceCategoryRepo => _TeamServiceCategoryRepo ?? new RepositoryApp<TbTeamServiceCategory>(_Context, _iLogCustom);
        public IRepositoryApp<TbCity> _CityRepo;
        public IRepositoryApp<TbCity> CityRepo => _CityRepo ?? new RepositoryApp<TbCity>(_Context, _iLogCustom);
        public IRepositoryApp<Region> _RegionRepo;
        public IRepositoryApp<Region> RegionRepo => _RegionRepo ?? new RepositoryApp<Region>(_Context, _iLogCustom);
        public IRepositoryApp<TbChannel> _ChannelRepo;
        public IRepositoryApp<TbChannel> ChannelRepo => _ChannelRepo ?? new RepositoryApp<TbChannel>(_Context, _iLogCustom);
        /// <summary>
        /// A second field and property for TbAgentAddStatus, separate from _AgentStatusRepo and
        /// AgentStatusRepo above. Setting one of the two fields has no effect on the other
        /// property. Either property still falls back to a repository over the same context.
        /// </summary>
        public IRepositoryApp<TbAgentAddStatus> _AgentAddStatusRepo;
        public IRepositoryApp<TbAgentAddStatus> AgentAddStatusRepo => _AgentAddStatusRepo ?? new RepositoryApp<TbAgentAddStatus>(_Context, _iLogCustom);
        /// <summary>
        /// The entity type here is OrderDetailVM, and it is handled exactly like the table
        /// entities: a RepositoryApp over the shared context.
        /// </summary>
        public IRepositoryApp<OrderDetailVM> _OrderDetailRepo;
        public IRepositoryApp<OrderDetailVM> OrderDetailRepo => _OrderDetailRepo ?? new RepositoryApp<OrderDetailVM>(_Context, _iLogCustom);
        public IRepositoryApp<TbOrder> _OrderRepo;
        public IRepositoryApp<TbOrder> OrderRepo => _OrderRepo ?? new RepositoryApp<TbOrder>(_Context, _iLogCustom);
        public IRepositoryApp<TbOrderReview> _OrderReviewRepo;
        public IRepositoryApp<TbOrderReview> OrderReviewRepo => _OrderReviewRepo ?? new RepositoryApp<TbOrderReview>(_Context, _iLogCustom);
        public IRepositoryApp<TbServiceType> _ServiceTypeRepo;
        public IRepositoryApp<TbServiceType> ServiceTypeRepo => _ServiceTypeRepo ?? new RepositoryApp<TbServiceType>(_Context, _iLogCustom);
        public IRepositoryApp<TbTeamEmployee> _TeamEmployeeRepo;
        public IRepositoryApp<TbTeamEmployee> TeamEmployeeRepo => _TeamEmployeeRepo ?? new RepositoryApp<TbTeamEmployee>(_Context, _iLogCustom);
        public IRepositoryApp<TbService> _ServiceRepo;
        public IRepositoryApp<TbService> ServiceRepo => _ServiceRepo ?? new RepositoryApp<TbService>(_Context, _iLogCustom);
        public IRepositoryApp<ServiceUnit> _ServiceUnitRepo;
        public IRepositoryApp<ServiceUnit> ServiceUnitRepo => _ServiceUnitRepo ?? new RepositoryApp<ServiceUnit>(_Context, _iLogCustom);
        public IRepositoryApp<TbReturnReason> _ReturnReasonRepo;
        public IRepositoryApp<TbReturnReason> ReturnReasonRepo => _ReturnReasonRepo ?? new RepositoryApp<TbReturnReason>(_Context, _iLogCustom);
        public IRepositoryApp<TbPaymentType> _PaymentTypeRepo;
        public IRepositoryApp<TbPaymentType> PaymentTypeRepo => _PaymentTypeRepo ?? new RepositoryApp<TbPaymentType>(_Context, _iLogCustom);
        public IRepositoryApp<TbExpensesItem> _ExpensesItemRepo;
        public IRepositoryApp<TbExpensesItem> ExpensesItemRepo => _ExpensesItemRepo ?? new RepositoryApp<TbExpensesItem>(_Context, _iLogCustom);
        public IRepositoryApp<TbEmployee> _EmployeeRepo;
        public IRepositoryApp<TbEmployee> EmployeeRepo => _EmployeeRepo ?? new RepositoryApp<TbEmployee>(_Context, _iLogCustom);
        public IRepositoryApp<TbDistrict> _DistrictRepo;
        public IRepositoryApp<TbDistrict> DistrictRepo => _DistrictRepo ?? new RepositoryApp<TbDistrict>(_Context, _iLogCustom);
        public IRepositoryApp<TbCancelReason> _CancelReasonRepo;
        public IRepositoryApp<TbCancelReason> CancelReasonRepo => _CancelReasonRepo ?? new RepositoryApp<TbCancelReason>(_Context, _iLogCustom);
        public IRepositoryApp<EmployeeChangeShift> _EmployeeChangeShiftRepo;
        public IRepositoryApp<EmployeeChangeShift> EmployeeChangeShiftRepo => _EmployeeChangeShiftRepo ?? new RepositoryApp<EmployeeChangeShift>(_Context, _iLogCustom);
        public IRepositoryApp<Shift> _ShiftRepo;
        public IRepositoryApp<Shift> ShiftRepo => _ShiftRepo ?? new RepositoryApp<Shift>(_Context, _iLogCustom);
        public IRepositoryApp<EmployeeHoliday> _EmployeeHolidayRepo;
        public IRepositoryApp<EmployeeHoliday> EmployeeHolidayRepo => _EmployeeHolidayRepo ?? new RepositoryApp<EmployeeHoliday>(_Context, _iLogCustom);
        public IRepositoryApp<JobSchedule> _JobScheduleRepo;
        public IRepositoryApp<JobSchedule> JobScheduleRepo => _JobScheduleRepo ?? new RepositoryApp<JobSchedule>(_Context, _iLogCustom);
        public IRepositoryApp<ShiftUser> _ShiftUserRepo;
        public IRepositoryApp<ShiftUser> ShiftUserRepo => _ShiftUserRepo ?? new RepositoryApp<ShiftUser>(_Context, _iLogCustom);
        public IRepositoryApp<ShiftTimeWork> _ShiftTimeWorkRepo;
        public IRepositoryApp<ShiftTimeWork> ShiftTimeWorkRepo => _ShiftTimeWorkRepo ?? new RepositoryApp<ShiftTimeWork>(_Context, _iLogCustom);
        /// <summary>
        /// The task-related repositories that follow are independent objects, but all are built
        /// over _Context. Adding a TaskMaster and its TaskDetail rows through separate properties
        /// and then calling SaveAll once submits both in the same SaveChanges call.
        /// </summary>
        public IRepositoryApp<TaskProcess> _TaskProcessRepo;
        public IRepositoryApp<TaskProcess> TaskProcessRepo => _TaskProcessRepo ?? new RepositoryApp<TaskProcess>(_Context, _iLogCustom);
        public IRepositoryApp<TaskMasterAssignee> _TaskMasterAssigneeRepo;
        public IRepositoryApp<TaskMasterAssignee> TaskMasterAssigneeRepo => _TaskMasterAssigneeRepo ?? new RepositoryApp<TaskMasterAssignee>(_Context, _iLogCustom);
        public IRepositoryApp<TaskDetail> _TaskDetailRepo;
        public IRepositoryApp<TaskDetail> TaskDetailRepo => _TaskDetailRepo ?? new RepositoryApp<TaskDetail>(_Context, _iLogCustom);
        public IRepositoryApp<TaskTrack> _TaskTrackRepo;
        public IRepositoryApp<TaskTrack> TaskTrackRepo => _TaskTrackRepo ?? new RepositoryApp<TaskTrack>(_Context, _iLogCustom);
        public IRepositoryApp<TaskMaster> _TaskMasterRepo;
        public IRepositoryApp<TaskMaster> TaskMasterRepo => _TaskMasterRepo ?? new RepositoryApp<TaskMaster>(_Context, _iLogCustom);
        public IRepositoryApp<Project> _ProjectRepo;
        public IRepositoryApp<Project> ProjectRepo => _ProjectRepo ?? new RepositoryApp<Project>(_Context, _iLogCustom);
        public IRepositoryApp<TaskMasterFollower> _TaskMasterFollowerRepo;
        public IRepositoryApp<TaskMasterFollower> TaskMasterFollowerRepo => _TaskMasterFollowerRepo ?? new RepositoryApp<TaskMasterFollower>(_Context, _iLogCustom);
        public IRepositoryApp<GeneralSetting> _GeneralSettingRepo;
        public IRepositoryApp<GeneralSetting> GeneralSettingRepo => _GeneralSettingRepo ?? new RepositoryApp<GeneralSetting>(_Context, _iLogCustom);
        public IRepositoryApp<ClientReviewFinalResult> _ClientReviewFinalResultRepo;
        public IRepositoryApp<ClientReviewFinalResult> ClientReviewFinalResultRepo => _ClientReviewFinalResultRepo ?? new RepositoryApp<ClientReviewFinalResult>(_Context, _iLogCustom);
        public IRepositoryApp<ReviewQuestion> _ReviewQuestionRepo;
        public IRepositoryApp<ReviewQuestion> ReviewQuestionRepo => _ReviewQuestionRepo ?? new RepositoryApp<ReviewQuestion>(_Context, _iLogCustom);
        /// <summary>
        /// Invoice repositories follow the same per-access construction. Keep a local variable if
        /// several operations must go through one repository instance, because repeated property
        /// reads build new ones while the field is unset.
        /// </summary>
        public IRepositoryApp<TbInvoice> _InvoiceRepo;
        public IRepositoryApp<TbInvoice> InvoiceRepo => _InvoiceRepo ?? new RepositoryApp<TbInvoice>(_Context, _iLogCustom);
        public IRepositoryApp<TbInvoiceService> _InvoiceServiceRepo;
        public IRepositoryApp<TbInvoiceService> InvoiceServiceRepo => _InvoiceServiceRepo ?? new RepositoryApp<TbInvoiceService>(_Context, _iLogCustom);
        public IRepositoryApp<TbOrderPayment> _OrderPaymentRepo;
        public IRepositoryApp<TbOrderPayment> OrderPaymentRepo => _OrderPaymentRepo ?? new RepositoryApp<TbOrderPayment>(_Context, _iLogCustom);
        public IRepositoryApp<Leads> _LeadsRepo;
        public IRepositoryApp<Leads> LeadsRepo => _LeadsRepo ?? new RepositoryApp<Leads>(_Context, _iLogCustom);
        public IRepositoryApp<TbPending> _PendingRepo;
        public IRepositoryApp<TbPending> PendingRepo => _PendingRepo ?? new RepositoryApp<TbPending>(_Context, _iLogCustom);
        public IRepositoryApp<TbOrderTeam> _OrderTeamRepo;
        public IRepositoryApp<TbOrderTeam> OrderTeamRepo => _OrderTeamRepo ?? new RepositoryApp<TbOrderTeam>(_Context, _iLogCustom);
        public IRepositoryApp<TbOrderService> _OrderServiceRepo;
        public IRepositoryApp<TbOrderService> OrderServiceRepo => _OrderServiceRepo ?? new RepositoryApp<TbOrderService>(_Context, _iLogCustom);
        public IRepositoryApp<ClientReview> _ClientReviewRepo;
        public IRepositoryApp<ClientReview> ClientReviewRepo => _ClientReviewRepo ?? new RepositoryApp<ClientReview>(_Context, _iLogCustom);
        public IRepositoryApp<ClientReviewTrack> _ClientReviewTrackRepo;
        public IRepositoryApp<ClientReviewTrack> ClientReviewTrackRepo => _ClientReviewTrackRepo ?? new RepositoryApp<ClientReviewTrack>(_Context, _iLogCustom);
        public IRepositoryApp<ClientReviewAnswer> _ClientReviewAnswerRepo;
        public IRepositoryApp<ClientReviewAnswer> ClientReviewAnswerRepo => _ClientReviewAnswerRepo ?? new RepositoryApp<ClientReviewAnswer>(_Context, _iLogCustom);
        public IRepositoryApp<ClientReviewActionDoing> _ClientReviewActionDoingRepo;
        public IRepositoryApp<ClientReviewActionDoing> ClientReviewActionDoingRepo => _ClientReviewActionDoingRepo ?? new RepositoryApp<ClientReviewActionDoing>(_Context, _iLogCustom);
        public IRepositoryApp<ServiceImage> _ServiceImageRepo;
        public IRepositoryApp<ServiceImage> ServiceImageRepo => _ServiceImageRepo ?? new RepositoryApp<ServiceImage>(_Context, _iLogCustom);
        public IRepositoryApp<WhatsApp> _WhatsAppRepo;
        public IRepositoryApp<WhatsApp> WhatsAppRepo => _WhatsAppRepo ?? new RepositoryApp<WhatsApp>(_Context, _iLogCustom);
        public IRepositoryApp<TbBanner> _BannerRepo;
        public IRepositoryApp<TbBanner> BannerRepo => _BannerRepo ?? new RepositoryApp<TbBanner>(_Context, _iLogCustom);
        public IRepositoryApp<TbUser> _UserRepo;
        public IRepositoryApp<TbUser> UserRepo => _UserRepo ?? new RepositoryApp<TbUser>(_Context, _iLogCustom);
        public IRepositoryApp<TbExpensesOrder> _ExpensesOrderRepo;
        public IRepositoryApp<TbExpensesOrder> ExpensesOrderRepo => _ExpensesOrderRepo ?? new RepositoryApp<TbExpensesOrder>(_Context, _iLogCustom);
        public IRepositoryApp<TbEvaluation> _EvaluationRepo;
        public IRepositoryApp<TbEvaluation> EvaluationRepo => _EvaluationRepo ?? new RepositoryApp<TbEvaluation>(_Context, _iLogCustom);
        public IRepositoryApp<TbEvaluationService> _EvaluationServiceRepo;
        public IRepositoryApp<TbEvaluationService> EvaluationServiceRepo => _EvaluationServiceRepo ?? new RepositoryApp<TbEvaluationService>(_Context, _iLogCustom);
        /// <summary>
        /// VwEvaluationRepo and VwInvoiceRepo below use the same generic RepositoryApp as the other
        /// entity types, with nothing here that sets them apart.
        /// </summary>
        public IRepositoryApp<VwEvaluation> _VwEvaluationRepo;
        public IRepositoryApp<VwEvaluation> VwEvaluationRepo => _VwEvaluationRepo ?? new RepositoryApp<VwEvaluation>(_Context, _iLogCustom);
        public IRepositoryApp<TbEvaluationFinish> _EvaluationFinishRepo;
        public IRepositoryApp<TbEvaluationFinish> EvaluationFinishRepo => _EvaluationFinishRepo ?? new RepositoryApp<TbEvaluationFinish>(_Context, _iLogCustom);
        public IRepositoryApp<VwInvoice> _VwInvoiceRepo;
        public IRepositoryApp<VwInvoice> VwInvoiceRepo => _VwInvoiceRepo ?? new RepositoryApp<VwInvoice>(_Context, _iLogCustom);
        public IRepositoryApp<TbOrderLocation> _OrderLocationRepo;
        public IRepositoryApp<TbOrderLocation> OrderLocationRepo => _OrderLocationRepo ?? new RepositoryApp<TbOrderLocation>(_Context, _iLogCustom);
        public IRepositoryApp<WhatsAppTemplate> _WhatsAppTemplateRepo;
        public IRepositoryApp<WhatsAppTemplate> WhatsAppTemplateRepo => _WhatsAppTemplateRepo ?? new RepositoryApp<WhatsAppTemplate>(_Context, _iLogCustom);
        public IRepositoryApp<TbOrderTeamEmployee> _OrderTeamEmployeeRepo;
        public IRepositoryApp<TbOrderTeamEmployee> OrderTeamEmployeeRepo => _OrderTeamEmployeeRepo ?? new RepositoryApp<TbOrderTeamEmployee>(_Context, _iLogCustom);
        /// <summary>
        /// Store and stocking repositories. As with every pair in this class, assigning the public
        /// field makes the property return that instance from then on instead of building a new
        /// one.
        /// </summary>
        public IRepositoryApp<Store> _StoreRepo;
        public IRepositoryApp<Store> StoreRepo => _StoreRepo ?? new RepositoryApp<Store>(_Context, _iLogCustom);
        public IRepositoryApp<StoreItem> _StoreItemRepo;
        public IRepositoryApp<StoreItem> StoreItemRepo => _StoreItemRepo ?? new RepositoryApp<StoreItem>(_Context, _iLogCustom);
        public IRepositoryApp<StoreItemUnit> _StoreItemUnitRepo;
        public IRepositoryApp<StoreItemUnit> StoreItemUnitRepo => _StoreItemUnitRepo ?? new RepositoryApp<StoreItemUnit>(_Context, _iLogCustom);
        public IRepositoryApp<ApprovalSetting> _ApprovalSettingRepo;
        public IRepositoryApp<ApprovalSetting> ApprovalSettingRepo => _ApprovalSettingRepo ?? new RepositoryApp<ApprovalSetting>(_Context, _iLogCustom);
        public IRepositoryApp<ApprovalTransactionType> _ApprovalTransactionTypeRepo;
        public IRepositoryApp<ApprovalTransactionType> ApprovalTransactionTypeRepo => _ApprovalTransactionTypeRepo ?? new RepositoryApp<ApprovalTransactionType>(_Context, _iLogCustom);
        public IRepositoryApp<OrderTarget> _OrderTargetRepo;
        public IRepositoryApp<OrderTarget> OrderTargetRepo => _OrderTargetRepo ?? new RepositoryApp<OrderTarget>(_Context, _iLogCustom);
        public IRepositoryApp<TeamTarget> _TeamTargetRepo;
        public IRepositoryApp<TeamTarget> TeamTargetRepo => _TeamTargetRepo ?? new RepositoryApp<TeamTarget>(_Context, _iLogCustom);
        public IRepositoryApp<EmployeeTarget> _EmployeeTargetRepo;
        public IRepositoryApp<EmployeeTarget> EmployeeTargetRepo => _EmployeeTargetRepo ?? new RepositoryApp<EmployeeTarget>(_Context, _iLogCustom);
        public IRepositoryApp<OrderTracker> _OrderTrackerRepo;
        public IRepositoryApp<OrderTracker> OrderTrackerRepo => _OrderTrackerRepo ?? new RepositoryApp<OrderTracker>(_Context, _iLogCustom);
        public IRepositoryApp<UserLocation> _UserLocationRepo;
        public IRepositoryApp<UserLocation> UserLocationRepo => _UserLocationRepo ?? new RepositoryApp<UserLocation>(_Context, _iLogCustom);
        public IRepositoryApp<TeamDayOff> _TeamDayOffRepo;
        public IRepositoryApp<TeamDayOff> TeamDayOffRepo => _TeamDayOffRepo ?? new RepositoryApp<TeamDayOff>(_Context, _iLogCustom);
        public IRepositoryApp<StockingMaster> _StockingMasterRepo;
        public IRepositoryApp<StockingMaster> StockingMasterRepo => _StockingMasterRepo ?? new RepositoryApp<StockingMaster>(_Context, _iLogCustom);
        public IRepositoryApp<StockingDetail> _StockingDetailRepo;
        public IRepositoryApp<StockingDetail> StockingDetailRepo => _StockingDetailRepo ?? new RepositoryApp<StockingDetail>(_Context, _iLogCustom);
        public IRepositoryApp<TbInvoiceAttachImage> _TbInvoiceAttachImageRepo;
        public IRepositoryApp<TbInvoiceAttachImage> TbInvoiceAttachImageRepo => _TbInvoiceAttachImageRepo ?? new RepositoryApp<TbInvoiceAttachImage>(_Context, _iLogCustom);
        /// <summary>
        /// The approval repositories from here down share the context with ApprovalSettingRepo and
        /// ApprovalTransactionTypeRepo above. Rows written through any of them can be committed
        /// together by SaveAll, or inside a transaction from BeginTransactionAsync.
        /// </summary>
        public IRepositoryApp<ApprovalSettingStep> _ApprovalSettingStepRepo;
        public IRepositoryApp<ApprovalSettingStep> ApprovalSettingStepRepo => _ApprovalSettingStepRepo ?? new RepositoryApp<ApprovalSettingStep>(_Context, _iLogCustom);
        public IRepositoryApp<ApprovalStep> _ApprovalStepRepo;
        public IRepositoryApp<ApprovalStep> ApprovalStepRepo => _ApprovalStepRepo ?? new RepositoryApp<ApprovalStep>(_Context, _iLogCustom);
        public IRepositoryApp<ApprovalRequest> _ApprovalRequestRepo;
        public IRepositoryApp<ApprovalRequest> ApprovalRequestRepo => _ApprovalRequestRepo ?? new RepositoryApp<ApprovalRequest>(_Context, _iLogCustom);
        public IRepositoryApp<ApprovalRequestStep> _ApprovalRequestStepRepo;
        public IRepositoryApp<ApprovalRequestStep> ApprovalRequestStepRepo => _ApprovalRequestStepRepo ?? new RepositoryApp<ApprovalRequestStep>(_Context, _iLogCustom);
        public IRepositoryApp<Department> _DepartmentRepo;
        public IRepositoryApp<Department> DepartmentRepo => _DepartmentRepo ?? new RepositoryApp<Department>(_Context, _iLogCustom);
        public IRepositoryApp<Position> _PositionRepo;
        public IRepositoryApp<Position> PositionRepo => _PositionRepo ?? new RepositoryApp<Position>(_Context, _iLogCustom);
        public IRepositoryApp<PositionName> _PositionNameRepo;
        public IRepositoryApp<PositionName> PositionNameRepo => _PositionNameRepo ?? new RepositoryApp<PositionName>(_Context, _iLogCustom);
        public IRepositoryApp<ClientGroup> _ClientGroupRepo;
        public IRepositoryApp<ClientGroup> ClientGroupRepo => _ClientGroupRepo ?? new RepositoryApp<ClientGroup>(_Context, _iLogCustom);
        public IRepositoryApp<Unit> _UnitRepo;
        public IRepositoryApp<Unit> UnitRepo => _UnitRepo ?? new RepositoryApp<Unit>(_Context, _iLogCustom);
        public IRepositoryApp<ItemGroup> _ItemGroupRepo;
        public IRepositoryApp<ItemGroup> ItemGroupRepo => _ItemGroupRepo ?? new RepositoryApp<ItemGroup>(_Context, _iLogCustom);
        public IRepositoryApp<TicketComment> _TicketCommentRepo;
        public IRepositoryApp<TicketComment> TicketCommentRepo => _TicketCommentRepo ?? new RepositoryApp<TicketComment>(_Context, _iLogCustom);
        public IRepositoryApp<TaskAttachment> _TaskAttachmentRepo;
        public IRepositoryApp<TaskAttachment> TaskAttachmentRepo => _TaskAttachmentRepo ?? new RepositoryApp<TaskAttachment>(_Context, _iLogCustom);
        public IRepositoryApp<OfferOrderMaster> _OfferOrderMasterRepo;
        public IRepositoryApp<OfferOrderMaster> OfferOrderMasterRepo => _OfferOrderMasterRepo ?? new RepositoryApp<OfferOrderMaster>(_Context, _iLogCustom);
        public IRepositoryApp<OfferOrderDetail> _OfferOrderDetailRepo;
        public IRepositoryApp<OfferOrderDetail> OfferOrderDetailRepo => _OfferOrderDetailRepo ?? new RepositoryApp<OfferOrderDetail>(_Context, _iLogCustom);
        public IRepositoryApp<ShippingTruck> _ShippingTruckRepo;
        public IRepositoryApp<ShippingTruck> ShippingTruckRepo => _ShippingTruckRepo ?? new RepositoryApp<ShippingTruck>(_Context, _iLogCustom);
        public IRepositoryApp<OfferOrderHistory> _OfferOrderHistoryRepo;
        public IRepositoryApp<OfferOrderHistory> OfferOrderHistoryRepo => _OfferOrderHistoryRepo ?? new RepositoryApp<OfferOrderHistory>(_Context, _iLogCustom);
        public IRepositoryApp<InvoicePayment> _InvoicePaymentRepo;
        public IRepositoryApp<InvoicePayment> InvoicePaymentRepo => _InvoicePaymentRepo ?? new RepositoryApp<InvoicePayment>(_Context, _iLogCustom);
        public IRepositoryApp<InvoiceMaster> _InvoiceMasterRepo;
        public IRepositoryApp<InvoiceMaster> InvoiceMasterRepo => _InvoiceMasterRepo ?? new RepositoryApp<InvoiceMaster>(_Context, _iLogCustom);
        public IRepositoryApp<RequestPersonSales> _RequestPersonSalesRepo;
        public IRepositoryApp<RequestPersonSales> RequestPersonSalesRepo => _RequestPersonSalesRepo ?? new RepositoryApp<RequestPersonSales>(_Context, _iLogCustom);
        public IRepositoryApp<ClientCollection> _ClientCollectionRepo;
        public IRepositoryApp<ClientCollection> ClientCollectionRepo => _ClientCollectionRepo ?? new RepositoryApp<ClientCollection>(_Context, _iLogCustom);
        /// <summary>
        /// Master and detail repositories for price lists, sales orders, offers and visit plans
        /// come in pairs. Saving both in one call needs only a single SaveAll after both sets of
        /// changes are made through this unit of work.
        /// </summary>
        public IRepositoryApp<PriceListMaster> _PriceListMasterRepo;
        public IRepositoryApp<PriceListMaster> PriceListMasterRepo => _PriceListMasterRepo ?? new RepositoryApp<PriceListMaster>(_Context, _iLogCustom);
        public IRepositoryApp<PriceListDetail> _PriceListDetailRepo;
        public IRepositoryApp<PriceListDetail> PriceListDetailRepo => _PriceListDetailRepo ?? new RepositoryApp<PriceListDetail>(_Context, _iLogCustom);
        public IRepositoryApp<SalesOrderReceivedMaster> _SalesOrderReceivedMasterRepo;
        public IRepositoryApp<SalesOrderReceivedMaster> SalesOrderReceivedMasterRepo => _SalesOrderReceivedMasterRepo ?? new RepositoryApp<SalesOrderReceivedMaster>(_Context, _iLogCustom);
        public IRepositoryApp<SalesOrderReceivedDetail> _SalesOrderReceivedDetailRepo;
        public IRepositoryApp<SalesOrderReceivedDetail> SalesOrderReceivedDetailRepo => _SalesOrderReceivedDetailRepo ?? new RepositoryApp<SalesOrderReceivedDetail>(_Context, _iLogCustom);
        public IRepositoryApp<InvoiceMasterAttachment> _InvoiceMasterAttachmentRepo;
        public IRepositoryApp<InvoiceMasterAttachment> InvoiceMasterAttachmentRepo => _InvoiceMasterAttachmentRepo ?? new RepositoryApp<InvoiceMasterAttachment>(_Context, _iLogCustom);
        public IRepositoryApp<CustomerRequest> _CustomerRequestRepo;
        public IRepositoryApp<CustomerRequest> CustomerRequestRepo => _CustomerRequestRepo ?? new RepositoryApp<CustomerRequest>(_Context, _iLogCustom);
        public IRepositoryApp<VisitType> _VisitTypeRepo;
        public IRepositoryApp<VisitType> VisitTypeRepo => _VisitTypeRepo ?? new RepositoryApp<VisitType>(_Context, _iLogCustom);
        public IRepositoryApp<VisitObjective> _VisitObjectiveRepo;
        public IRepositoryApp<VisitObjective> VisitObjectiveRepo => _VisitObjectiveRepo ?? new RepositoryApp<VisitObjective>(_Context, _iLogCustom);
        public IRepositoryApp<RepresentativeVisitPlanDetail> _RepresentativeVisitPlanDetailRepo;
        public IRepositoryApp<RepresentativeVisitPlanDetail> RepresentativeVisitPlanDetailRepo => _RepresentativeVisitPlanDetailRepo ?? new RepositoryApp<RepresentativeVisitPlanDetail>(_Context, _iLogCustom);
        public IRepositoryApp<RepresentativeVisitPlanMaster> _RepresentativeVisitPlanMasterRepo;
        public IRepositoryApp<RepresentativeVisitPlanMaster> RepresentativeVisitPlanMasterRepo => _RepresentativeVisitPlanMasterRepo ?? new RepositoryApp<RepresentativeVisitPlanMaster>(_Context, _iLogCustom);
        public IRepositoryApp<VisitCategory> _VisitCategoryRepo;
        public IRepositoryApp<VisitCategory> VisitCategoryRepo => _VisitCategoryRepo ?? new RepositoryApp<VisitCategory>(_Context, _iLogCustom);
        public IRepositoryApp<ProductOffer> _ProductOfferRepo;
        public IRepositoryApp<ProductOffer> ProductOfferRepo => _ProductOfferRepo ?? new RepositoryApp<ProductOffer>(_Context, _iLogCustom);
        public IRepositoryApp<ProductOfferService> _ProductOfferServiceRepo;
        public IRepositoryApp<ProductOfferService> ProductOfferServiceRepo => _ProductOfferServiceRepo ?? new RepositoryApp<ProductOfferService>(_Context, _iLogCustom);
        public IRepositoryApp<VisitObjectivePlan> _VisitObjectivePlanRepo;
        public IRepositoryApp<VisitObjectivePlan> VisitObjectivePlanRepo => _VisitObjectivePlanRepo ?? new RepositoryApp<VisitObjectivePlan>(_Context, _iLogCustom);
        public IRepositoryApp<SalesRequestMaster> _SalesRequestMasterRepo;
        public IRepositoryApp<SalesRequestMaster> SalesRequestMasterRepo => _SalesRequestMasterRepo ?? new RepositoryApp<SalesRequestMaster>(_Context, _iLogCustom);
        public IRepositoryApp<SalesRequestDetail> _SalesRequestDetailRepo;
        public IRepositoryApp<SalesRequestDetail> SalesRequestDetailRepo => _SalesRequestDetailRepo ?? new RepositoryApp<SalesRequestDetail>(_Context, _iLogCustom);
        /// <summary>
        /// These two fields start with a lowercase letter, unlike the rest. The properties they
        /// back are still capitalized.
        /// </summary>
        public IRepositoryApp<VisitCancelReason> _visitCancelReasonRepo;
        public IRepositoryApp<VisitCancelReason> VisitCancelReasonRepo => _visitCancelReasonRepo ?? new RepositoryApp<VisitCancelReason>(_Context, _iLogCustom);
        public IRepositoryApp<VisitRescheduleReason> _visitRescheduleReasonRepo;
        public IRepositoryApp<VisitRescheduleReason> VisitRescheduleReasonRepo => _visitRescheduleReasonRepo ?? new RepositoryApp<VisitRescheduleReason>(_Context, _iLogCustom);
        public IRepositoryApp<Branch> _BranchRepo;
        public IRepositoryApp<Branch> BranchRepo => _BranchRepo ?? new RepositoryApp<Branch>(_Context, _iLogCustom);
        public IRepositoryApp<FiscalPosition> _FiscalPositionRepo;
        public IRepositoryApp<FiscalPosition> FiscalPositionRepo => _FiscalPositionRepo ?? new RepositoryApp<FiscalPosition>(_Context, _iLogCustom);
        public IRepositoryApp<TaxesID> _TaxesIDRepo;
        public IRepositoryApp<TaxesID> TaxesIDRepo => _TaxesIDRepo ?? new RepositoryApp<TaxesID>(_Context, _iLogCustom);
        public IRepositoryApp<VisitComment> _VisitCommentRepo;
        public IRepositoryApp<VisitComment> VisitCommentRepo => _VisitCommentRepo ?? new RepositoryApp<VisitComment>(_Context, _iLogCustom);
        public IRepositoryApp<TbClientOrganizationType> _ClientOrganizationTypeRepo;
        public IRepositoryApp<TbClientOrganizationType> ClientOrganizationTypeRepo => _ClientOrganizationTypeRepo ?? new RepositoryApp<TbClientOrganizationType>(_Context, _iLogCustom);
        public IRepositoryApp<TbClientStatus> _ClientStatusRepo;
        public IRepositoryApp<TbClientStatus> ClientStatusRepo => _ClientStatusRepo ?? new RepositoryApp<TbClientStatus>(_Context, _iLogCustom);
        /// <summary>
        /// Last repository pair. Any new entity type added here also needs its property on
        /// ICommonUOW if callers reach this class through that interface.
        /// </summary>
        public IRepositoryApp<TbWorkflow> _WorkflowRepo;
        public IRepositoryApp<TbWorkflow> WorkflowRepo => _WorkflowRepo ?? new RepositoryApp<TbWorkflow>(_Context, _iLogCustom);

        /// <summary>
        /// Readonly and set in the constructor. It is passed to every repository created above and
        /// is used by both save methods to record failures. Its declaration sits after the
        /// properties, but this is harmless: the properties read it only when called, which happens
        /// after the constructor has run.
        /// </summary>
        private readonly ILogCustom _iLogCustom;

        private bool _disposed = false;

        /// <summary>
        /// Neither argument is checked for null. A null context goes unnoticed here and fails
        /// later, when a save or transaction call dereferences it.
        /// </summary>
        public CommonUOW(AppDbContext Context, ILogCustom iLogCustom)
        {
            _Context = Context;
            _iLogCustom = iLogCustom;
        }

        #region Methodes ICommonUOW

        /// <summary>
        /// Commits all pending changes in the shared context. It reports success as 1 and failure
        /// as 0, not as the affected-row count that SaveChangesAsync returns. For example, saving
        /// three inserted rows returns 1, and a call with nothing pending also returns 1. Callers
        /// must check for 0, because no exception leaves this method.
        /// </summary>
        public async Task<int> SaveAllAsync()
        {
            try
            {
                // The row count returned by SaveChangesAsync is discarded here. If this is called
                // while a transaction from BeginTransactionAsync is open on the same context, the
                // writes run inside that transaction and still need CommitAsync.
                await _Context.SaveChangesAsync();
                return 1;
            }
            catch (Exception ex)
            {
                // Any failure, such as a database or concurrency error, is caught, logged as its
                // full ToString text with 500, and swallowed. After a failed SaveChanges, EF Core
                // keeps the change tracker entries, so the same pending changes are still in the
                // context.
                _iLogCustom.GlobalError(ex.ToString(), 500);
                return 0;
            }
        }

        /// <summary>
        /// Synchronous counterpart of SaveAllAsync with the same contract: 1 after a successful
        /// SaveChanges, whatever the row count; 0 after logging any exception.
        /// </summary>
        public int SaveAll()
        {
            try
            {
                _Context.SaveChanges();
                return 1;
            }
            catch (Exception ex)
            {
                _iLogCustom.GlobalError(ex.ToString(), 500);
                return 0;
            }
        }

        /// <summary>
        /// Starts a database transaction on the shared context and returns it behind ITransaction.
        /// Unlike the save methods, this has no try block, so a failure to begin propagates to the
        /// caller. EF Core also throws if the context already has a transaction in progress. The
        /// caller owns the returned object and should dispose it.
        /// </summary>
        public async Task<ITransaction> BeginTransactionAsync()
        {
            // From here until the transaction ends, SaveAll and SaveAllAsync on this unit of work
            // write inside this database transaction, because they use the same context.
            var transaction = await _Context.Database.BeginTransactionAsync();
            return new EfCoreTransaction(transaction);
        }

        /// <summary>
        /// Adapter that exposes an EF Core IDbContextTransaction through ITransaction. It keeps its
        /// own disposed flag so that commit and rollback refuse to run once it has been released,
        /// and so that repeated disposal releases the inner transaction only once.
        /// </summary>
        private class EfCoreTransaction : ITransaction, IDisposable, IAsyncDisposable
        {
            private readonly IDbContextTransaction _dbTransaction;
            /// <summary>
            /// Set by whichever dispose path runs first. Both dispose paths check it before
            /// touching the inner transaction.
            /// </summary>
            private bool _disposed = false;

            public EfCoreTransaction(IDbContextTransaction dbTransaction)
            {
                _dbTransaction = dbTransaction;
            }

            /// <summary>
            /// Throws ObjectDisposedException after either form of disposal, before reaching the
            /// inner transaction. Otherwise it commits what the shared context has written since
            /// BeginTransactionAsync.
            /// </summary>
            public async Task CommitAsync()
            {
                if (_disposed) throw new ObjectDisposedException("Transaction already disposed");
                await _dbTransaction.CommitAsync();
            }

            /// <summary>
            /// Same disposed check as CommitAsync, then rolls back the inner transaction. Changes
            /// already saved through SaveAll since the transaction began are undone in the
            /// database.
            /// </summary>
            public async Task RollbackAsync()
            {
                if (_disposed) throw new ObjectDisposedException("Transaction already disposed");
                await _dbTransaction.RollbackAsync();
            }

            /// <summary>
            /// Synchronous disposal: disposes the inner transaction through Dispose(true). Calling
            /// it again, or calling DisposeAsync afterwards, does nothing, because the flag is
            /// already set.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Async disposal. DisposeAsyncCore releases the inner transaction and sets the flag.
            /// The following Dispose(false) then finds the flag set and does nothing, so the inner
            /// transaction is disposed exactly once. SuppressFinalize follows the standard dispose
            /// pattern.
            /// </summary>
            public async ValueTask DisposeAsync()
            {
                await DisposeAsyncCore();
                Dispose(false);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Shared body of the standard dispose pattern. With disposing true, it disposes the
            /// inner transaction synchronously. With disposing false, it only marks the object
            /// disposed, since the async path has already handled the inner transaction. The flag
            /// is set in both cases, which stops the methods above from running afterwards.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        _dbTransaction.Dispose();
                    }
                    _disposed = true;
                }
            }

            /// <summary>
            /// Async release of the inner transaction, guarded by the same flag. After Dispose has
            /// run, this skips the inner transaction and leaves it alone rather than disposing it
            /// twice.
            /// </summary>
            protected virtual async ValueTask DisposeAsyncCore()
            {
                if (!_disposed)
                {
                    await _dbTransaction.DisposeAsync();
                    _disposed = true;
                }
            }
        }

        #endregion

    }
}
