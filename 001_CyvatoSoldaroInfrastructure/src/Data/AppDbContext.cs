/*
 * Defines the Entity Framework Core context for the whole application. It inherits the ASP.NET
 * Core Identity tables, with int keys and the application's own user, role, claim, login and token
 * types, and adds a DbSet property for each of the other entities and views listed here. EF Core
 * finds every public DbSet property when it builds the model, so each property both exposes a
 * queryable set and adds its entity type to the mapped model. The constructor hands its injected
 * options to the base class, which is where the database provider and connection come from. Each
 * context instance tracks the entities loaded through any of its sets, and one SaveChanges call
 * writes all of their tracked changes together.
 */
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Management;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Identity.Management;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;

namespace Cyvato.Soldaro.Infrastructure.Data
{
    public partial class AppDbContext : IdentityDbContext<TbUser, Role, int, UserClaim, UserRole, UserLogin, RoleClaim, UserToken>
    {
        /// <summary>
        /// The options are typed as DbContextOptions&lt;AppDbContext&gt; rather than the
        /// non-generic kind, so options built for this context through dependency injection, for
        /// example by AddDbContext&lt;AppDbContext&gt;, resolve to this constructor. They pass
        /// unchanged to IdentityDbContext, which forwards them to DbContext, and the body adds
        /// nothing.
        /// </summary>
        public AppDbContext(DbContextOptions<AppDbContext> options) : base(options)
        {
        }

     

        /// <summary>
        /// By EF Core convention a DbSet property's name becomes its entity's default table name.
        /// Renaming a property in this class, say Languages to LanguageList, would point the entity
        /// at a different table, and a generated migration would rename or recreate it, unless the
        /// model sets the table name explicitly.
        /// </summary>
        public DbSet<Language> Languages { get; set; }
        public DbSet<LanguageKey> LanguageKeys { get; set; }
        public DbSet<LanguageText> LanguageTexts { get; set; }
        public DbSet<ScreenApp> ScreensApp { get; set; }
        public DbSet<ModuleApp> ModulesApp { get; set; }
        public DbSet<ClaimApp> ClaimsApp { get; set; }
        public DbSet<LanguageKeysView> LanguageKeysView { get; set; }
        public DbSet<ClaimAppView> ClaimAppView { get; set; }

        public DbSet<UserLocation> UserLocations { get; set; }
 
        /// <summary>
        /// Some sets keep singular property names, such as GeneralSetting, TaskProcess,
        /// EmployeeDayOff, TeamDayOff, WhatsApp and CallCenter. Under the default convention their
        /// tables are singular too, and code must query them by these exact names.
        /// </summary>
        public DbSet<GeneralSetting> GeneralSetting { get; set; }
        public DbSet<WhatsAppTemplate> WhatsAppTemplates { get; set; }


        public DbSet<Shift> Shifts { get; set; }
        public DbSet<ShiftTimeWork> ShiftTimeWorks { get; set; }
        public DbSet<ShiftUser> ShiftUsers { get; set; }
        public DbSet<ShiftFollower> ShiftFollowers { get; set; }


        /// <summary>
        /// Declaration order and the grouping by feature carry no meaning to EF Core. A DbSet added
        /// anywhere in the class joins the model the same way.
        /// </summary>
        public DbSet<TaskMaster> TaskMasters { get; set; }
        public DbSet<TaskDetail> TaskDetails { get; set; }
        public DbSet<TaskMasterAssignee> TaskMasterAssignees { get; set; }
        public DbSet<TaskMasterFollower> TaskMasterFollowers { get; set; }
        public DbSet<JobSchedule> JobSchedules { get; set; }
        public DbSet<TaskTrack> TaskTracks { get; set; }
        public DbSet<TaskDetailBuffer> TaskDetailBuffers { get; set; }

        public DbSet<Notification> Notifications { get; set; }
        public DbSet<TaskProcess> TaskProcess { get; set; }
        public DbSet<TaskAttachment> TaskAttachments { get; set; }
        public DbSet<TicketComment> TicketComments { get; set; }


        public DbSet<Project> Projects { get; set; }


        public DbSet<EmployeeChangeShift> EmployeeChangeShifts { get; set; }
        public DbSet<EmployeeHoliday> EmployeeHolidays { get; set; }
        public DbSet<EmployeeDayOff> EmployeeDayOff { get; set; }
        public DbSet<TeamDayOff> TeamDayOff { get; set; }

        public DbSet<TeamTarget> TeamTargets { get; set; }
        public DbSet<EmployeeTarget> EmployeeTargets { get; set; }

        public DbSet<Department> Departments { get; set; }
        public DbSet<Position> Positions { get; set; }
        public DbSet<PositionName> PositionNames { get; set; }

        public DbSet<ClientGroup> ClientGroups { get; set; }
        public DbSet<Mail> Mails { get; set; }
        public DbSet<WhatsApp> WhatsApp { get; set; }

        /// <summary>
        /// From this set through CallCenter every set is declared virtual, so a derived context or
        /// a mocking library can override it. The non-virtual sets before and after this run cannot
        /// be replaced that way.
        /// </summary>
        public virtual DbSet<AggregatedCounter> AggregatedCounters { get; set; }

        public virtual DbSet<Counter> Counters { get; set; }

        public virtual DbSet<Hash> Hashes { get; set; }

        public virtual DbSet<Job> Jobs { get; set; }

        public virtual DbSet<JobParameter> JobParameters { get; set; }

        public virtual DbSet<JobQueue> JobQueues { get; set; }

        public virtual DbSet<List> Lists { get; set; }

        public virtual DbSet<Schema> Schemas { get; set; }

        public virtual DbSet<Server> Servers { get; set; }

        public virtual DbSet<Set> Sets { get; set; }

        public virtual DbSet<Sheet1> Sheet1s { get; set; }

        public virtual DbSet<State> States { get; set; }

        public virtual DbSet<TbAdvVisitor> TbAdvVisitors { get; set; }

        public virtual DbSet<TbAgent> TbAgents { get; set; }

        public virtual DbSet<TbAgentAddStatus> TbAgentAddStatuses { get; set; }

        public virtual DbSet<TbClientOrganizationType> TbClientOrganizationTypes { get; set; }

        public virtual DbSet<TbClientStatus> TbClientStatuses { get; set; }

        public virtual DbSet<TbAgentCare> TbAgentCares { get; set; }

        public virtual DbSet<TbAgentCart> TbAgentCarts { get; set; }

        public virtual DbSet<TbAgentCartService> TbAgentCartServices { get; set; }

        public virtual DbSet<TbAgentDevice> TbAgentDevices { get; set; }

        public virtual DbSet<TbAgentLocation> TbAgentLocations { get; set; }

        public virtual DbSet<TbAgentNotification> TbAgentNotifications { get; set; }

        public virtual DbSet<TbAgentPayment> TbAgentPayments { get; set; }

        public virtual DbSet<TbAgentToken> TbAgentTokens { get; set; }

        public virtual DbSet<TbAuthority> TbAuthorities { get; set; }

        public virtual DbSet<TbBanner> TbBanners { get; set; }

        public virtual DbSet<TbCampaign> TbCampaigns { get; set; }

        public virtual DbSet<TbCampaignAgent> TbCampaignAgents { get; set; }

        public virtual DbSet<TbCampaignCondition> TbCampaignConditions { get; set; }

        public virtual DbSet<TbCampaignType> TbCampaignTypes { get; set; }

        public virtual DbSet<TbCancelReason> TbCancelReasons { get; set; }

        public virtual DbSet<TbChannel> TbChannels { get; set; }

        public virtual DbSet<TbCity> TbCities { get; set; }

        public virtual DbSet<TbDistrict> TbDistricts { get; set; }

        public virtual DbSet<TbEmployee> TbEmployees { get; set; }

        public virtual DbSet<TbEvaluation> TbEvaluations { get; set; }

        public virtual DbSet<TbEvaluationFinish> TbEvaluationFinishes { get; set; }

        public virtual DbSet<TbEvaluationService> TbEvaluationServices { get; set; }

        public virtual DbSet<TbExpensesItem> TbExpensesItems { get; set; }

        public virtual DbSet<TbExpensesOrder> TbExpensesOrders { get; set; }

        public virtual DbSet<TbGroup> TbGroups { get; set; }

        public virtual DbSet<TbInvoice> TbInvoices { get; set; }

        public virtual DbSet<TbInvoiceAttachImage> TbInvoiceAttachImages { get; set; }

        public virtual DbSet<TbInvoiceService> TbInvoiceServices { get; set; }

        public virtual DbSet<TbObject> TbObjects { get; set; }

        public virtual DbSet<TbOffer> TbOffers { get; set; }

        public virtual DbSet<TbOfferService> TbOfferServices { get; set; }

        public virtual DbSet<TbOfferType> TbOfferTypes { get; set; }

        public virtual DbSet<TbOrder> TbOrders { get; set; }
        /// <summary>
        /// OrderTarget sits among the Tb-prefixed order sets without the prefix. Its default table
        /// follows its own property name, OrderTargets, not the names of its neighbours.
        /// </summary>
        public virtual DbSet<OrderTarget> OrderTargets { get; set; }

        public virtual DbSet<TbOrderLocation> TbOrderLocations { get; set; }

        public virtual DbSet<TbOrderPayment> TbOrderPayments { get; set; }

        public virtual DbSet<TbOrderReopenTeam> TbOrderReopenTeams { get; set; }

        public virtual DbSet<TbOrderReview> TbOrderReviews { get; set; }

        public virtual DbSet<TbOrderService> TbOrderServices { get; set; }

        public virtual DbSet<TbOrderTeam> TbOrderTeams { get; set; }

        public virtual DbSet<TbOrderTeamEmployee> TbOrderTeamEmployees { get; set; }

        public virtual DbSet<TbWorkflow> TbWorkflows { get; set; }

        public virtual DbSet<TbPaymentType> TbPaymentTypes { get; set; }

        public virtual DbSet<TbPending> TbPendings { get; set; }

        public virtual DbSet<TbReturnReason> TbReturnReasons { get; set; }

        public virtual DbSet<TbService> TbServices { get; set; }
        public virtual DbSet<ServiceImage> ServiceImages { get; set; }

        public virtual DbSet<TbServiceCategory> TbServiceCategories { get; set; }

        public virtual DbSet<TbServiceType> TbServiceTypes { get; set; }

        public virtual DbSet<TbSetting> TbSettings { get; set; }

        public virtual DbSet<TbTeam> TbTeams { get; set; }

        public virtual DbSet<TbTeamEmployee> TbTeamEmployees { get; set; }

        public virtual DbSet<TbTeamServiceCategory> TbTeamServiceCategories { get; set; }

        public virtual DbSet<TbTeamWorkTime> TbTeamWorkTimes { get; set; }

        public virtual DbSet<TbTempCampaignCondition> TbTempCampaignConditions { get; set; }

        /// <summary>
        /// TbUser is also the user type given to IdentityDbContext, so this set and the inherited
        /// Users set both resolve to context.Set&lt;TbUser&gt;(). They query the same table, and an
        /// entity loaded through one is the same tracked instance when found through the other.
        /// </summary>
        public virtual DbSet<TbUser> TbUsers { get; set; }

        public virtual DbSet<TbWorkTime> TbWorkTimes { get; set; }

        /// <summary>
        /// The Vw sets are mapped like every other entity type. By default EF Core expects each to
        /// have a primary key unless the model marks it keyless, and querying one only works while
        /// its column names match the properties of its entity.
        /// </summary>
        public virtual DbSet<VwCampaignAgent> VwCampaignAgents { get; set; }

        public virtual DbSet<VwEvaluation> VwEvaluations { get; set; }

        public virtual DbSet<VwInvoice> VwInvoices { get; set; }

        public virtual DbSet<VwOrder> VwOrders { get; set; }
        /// <summary>
        /// OrderTracker follows VwOrder here but is a separate entity type with its own default
        /// table, OrderTrackers.
        /// </summary>
        public virtual DbSet<OrderTracker> OrderTrackers { get; set; }

        public virtual DbSet<ClientReview> ClientReviews { get; set; }
        public virtual DbSet<ClientReviewActionDoing> ClientReviewActionDoings { get; set; }
        public virtual DbSet<ClientReviewAnswer> ClientReviewAnswers { get; set; }
        public virtual DbSet<ClientReviewFinalResult> ClientReviewFinalResults { get; set; }
        public virtual DbSet<ClientReviewTrack> ClientReviewTrack { get; set; }
        public virtual DbSet<ReviewQuestion> ReviewQuestions { get; set; }
        public virtual DbSet<ReviewAnswer> ReviewAnswers { get; set; }
        public virtual DbSet<Leads> Leads { get; set; }
        public virtual DbSet<CallCenter> CallCenter { get; set; }


        /******************************* ******* Store *******************************/
        public DbSet<Core.Entities.Stores.Store> Stores { get; set; }
        /// <summary>
        /// Core.Entities.Stores.Store on the line above is a relative name. It resolves through the
        /// enclosing Cyvato.Soldaro namespace to the same Stores namespace that the using directive
        /// at the top imports, which StoreItem and the stocking sets rely on.
        /// </summary>
        public DbSet<StoreItem> StoreItems { get; set; }

        public DbSet<StockingMaster> StockingMasters { get; set; }
        public DbSet<StockingDetail> StockingDetails { get; set; }

        /// <summary>
        /// The approval sets are six independent entity types. Adding or removing one here changes
        /// the model and, through migrations, the schema; it does not affect the others unless the
        /// model relates them.
        /// </summary>
        public DbSet<ApprovalTransactionType> ApprovalTransactionTypes { get; set; }
        public DbSet<ApprovalSetting> ApprovalSettings { get; set; }
        public DbSet<ApprovalSettingStep> ApprovalSettingSteps { get; set; }
        public DbSet<ApprovalRequest> ApprovalRequests { get; set; }
        public DbSet<ApprovalRequestStep> ApprovalRequestSteps { get; set; }
        public DbSet<ApprovalStep> ApprovalSteps { get; set; }
        /// <summary>
        /// OrderDetailVM is registered as an entity like the rest, so EF Core maps it to a table or
        /// view named OrderDetailVM by default. Like the Vw sets, it needs a key unless the model
        /// marks it keyless.
        /// </summary>
        public DbSet<OrderDetailVM> OrderDetailVM { get; set; }

        /******************************* ******* Sales ******** *******************************/

        public DbSet<OfferOrderApproval> OfferOrderApprovals { get; set; }
        public DbSet<OfferOrderAttachment> OfferOrderAttachments { get; set; }
        public DbSet<OfferOrderDetail> OfferOrderDetails { get; set; }
        public DbSet<OfferOrderMaster> OfferOrderMasters { get; set; }

        public DbSet<OfferOrderHistory> OfferOrderHistories { get; set; }

        public DbSet<OfferOrderShippingTruckDetail> OfferOrderShippingTruckDetails { get; set; }
        public DbSet<OfferOrderShippingTruckMaster> OfferOrderShippingTruckMasters { get; set; }

        public DbSet<ShippingTruck> ShippingTrucks { get; set; }
        public DbSet<ShippingTruckCity> ShippingTruckCities { get; set; }
        public DbSet<ShippingTruckUnit> ShippingTruckUnits { get; set; }
        public DbSet<TruckDriver> TruckDriveres { get; set; }
        /// <summary>
        /// ProductOffer is written with its full namespace because the using directives at the top
        /// do not import Cyvato.Soldaro.Core.Entities.Marketing. Adding that directive would allow
        /// the short name.
        /// </summary>
        public DbSet<Cyvato.Soldaro.Core.Entities.Marketing.ProductOffer> ProductOffers { get; set; }
        public DbSet<RequestPersonSales> RequestPersonSales { get; set; }

        /******************************* ******* Finance ******** *******************************/
        public DbSet<InvoiceMaster> InvoiceMasters { get; set; }
        /// <summary>
        /// If the model relates InvoicePayment to InvoiceMaster and both are added in one
        /// SaveChanges call, EF Core orders the inserts. The master's generated key is then known
        /// before its payment rows are written, so the caller can link them through navigation
        /// properties instead of setting key values by hand.
        /// </summary>
        public DbSet<InvoicePayment> InvoicePayments { get; set; }

    }
}
