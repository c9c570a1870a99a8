/*
 * Registers the application layer's business, manager, unit-of-work and integration services with
 * the Microsoft dependency-injection container through the AddApplication extension method, which
 * a host calls on its IServiceCollection at startup. Almost every mapping is scoped, so consumers
 * within one scope (such as one HTTP request) share an instance while separate scopes get their
 * own. The Hangfire recurring-job manager and the SignalR user-id provider are singletons, and the
 * OutSystem manager is a typed HTTP client. Nothing is resolved here; the mappings take effect
 * once the container is built and a service is requested.
 */
using Cyvato.Soldaro.Application.Business.BasicData;
using Cyvato.Soldaro.Application.Business.CRM.Review;
using Cyvato.Soldaro.Application.Business.Expenses;
using Cyvato.Soldaro.Application.Business.Finance;
using Cyvato.Soldaro.Application.Business.Hr;
using Cyvato.Soldaro.Application.Business.Invoice;
using Cyvato.Soldaro.Application.Business.Job;
using Cyvato.Soldaro.Application.Business.Landing;
using Cyvato.Soldaro.Application.Business.Lookup;
using Cyvato.Soldaro.Application.Business.Odoo;
using Cyvato.Soldaro.Application.Business.Order;
using Cyvato.Soldaro.Application.Business.Report;
using Cyvato.Soldaro.Application.Business.Sales;
using Cyvato.Soldaro.Application.Business.TaskModule;
using Cyvato.Soldaro.Application.Hubs;
using Cyvato.Soldaro.Application.IBusiness;
using Cyvato.Soldaro.Application.IBusiness.BasicData;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IBusiness.Evaluation;
using Cyvato.Soldaro.Application.IBusiness.Expenses;
using Cyvato.Soldaro.Application.IBusiness.Finance;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Application.IBusiness.Landing;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Marketing;
using Cyvato.Soldaro.Application.IBusiness.Odoo;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Application.IBusiness.Report;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.Manager;
using Cyvato.Soldaro.Application.Permissions;
using Cyvato.Soldaro.Application.UOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Integration.Interfaces;
using Cyvato.Soldaro.Integration.Services;
using Hangfire;
using Integration.Business.MailApp;
using Integration.IBusiness.Integration;
using Integration.IBusiness.MailApp;
using Integration.Interfaces.Common;
using Integration.Services;
using Application.Business.Integration;
using Application.IBusiness.Integration;
using Application.Services.Integration;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;

namespace Cyvato.Soldaro.Application
{
    public static class ApplicationStartup
    {
        /// <summary>
        /// Mutates and returns the same collection. Calling it twice adds every descriptor again,
        /// and for a repeated interface the container resolves the descriptor added last.
        /// </summary>
        public static IServiceCollection AddApplication(this IServiceCollection services)
        {

            // Registers IHttpClientFactory, which services can inject to create HttpClient
            // instances without managing handler lifetimes themselves.
            services.AddHttpClient();
            services.AddScoped<IApplicationPermissionProvider, ApplicationPermissionsProvider>();
            // JobManager is mapped both behind IJobManager and, further down, as its own concrete
            // type. These are separate descriptors, so within one scope a consumer of IJobManager
            // and a consumer of JobManager receive two different instances, and state held on one
            // is not visible through the other.
            services.AddScoped(typeof(IJobManager), typeof(JobManager));
            services.AddScoped<IJobScheduleService, JobScheduleBL>();
            // Same two-descriptor pattern: JobScheduleBL injected directly and IJobScheduleService
            // injected in the same scope are distinct instances.
            services.AddScoped<JobScheduleBL>();
            services.AddScoped<JobManager>();

            // Constructor dependencies are resolved lazily when a service is requested. The order
            // of the lines below therefore does not matter, except where an interface is
            // registered more than once.
            services.AddScoped<ITbCityBL, TbCityBL>();
            // Scoped, so every business service in one scope that takes IJobUOW shares the same
            // unit-of-work instance.
            services.AddScoped<IJobUOW, JobUOW>();
            services.AddScoped<IJobBL, JobBL>();
            services.AddScoped<IShiftBL, ShiftBL>();
            services.AddScoped<ITaskBL, TaskBL>();
            services.AddScoped<ITaskProcessBL, TaskProcessBL>();
            services.AddScoped<ITaskManager, TaskManager>();
            services.AddScoped<IProjectBL, ProjectBL>();
            services.AddScoped<ICityBL, CityBL>();
            services.AddScoped<IRegionBL, RegionBL>();
            services.AddScoped<IWorkTimeBL, WorkTimeBL>();
            services.AddScoped<IServiceCategoryBL, ServiceCategoryBL>();
            services.AddScoped<IDistrictBL, DistrictBL>();
            services.AddScoped<IPaymentTypeBL, PaymentTypeBL>();
            services.AddScoped<IReturnReasonBL, ReturnReasonBL>();
            services.AddScoped<IExpensesItemBL, ExpensesItemBL>();
            services.AddScoped<IChannelBL, ChannelBL>();
            services.AddScoped<IEmployeeBL, EmployeeBL>();
            services.AddScoped<ITeamEmployeeBL, TeamEmployeeBL>();
            services.AddScoped<ITeamBL, TeamBL>();
            services.AddScoped<IServiceBL, ServiceBL>();
            services.AddScoped<IServiceTypeBL, ServiceTypeBL>();
            // Singleton: one RecurringJobManager lives for the whole application and is shared by
            // every scope, unlike the scoped services around it. Hangfire uses it to add, update,
            // remove or trigger recurring jobs.
            services.AddSingleton<IRecurringJobManager, RecurringJobManager>();
            services.AddScoped<IEmployeeChangeShiftBL, EmployeeChangeShiftBL>();
            services.AddScoped<IEmployeeHolidayBL, EmployeeHolidayBL>();

            services.AddScoped<IAgentBL, AgentBL>();
            services.AddScoped<ICancelReasonBL, CancelReasonBL>();
            services.AddScoped<IWhatsAppTemplateBL, WhatsAppTemplateBL>();

            services.AddScoped<IGeneralSettingBL, GeneralSettingBL>();
            services.AddScoped<IBannerBL, BannerBL>();

            services.AddScoped<IImageManager, ImageManager>();
            services.AddScoped<IWhatsAppManager, WhatsAppManager>();
            services.AddScoped<IOrderNotificationManager, OrderNotificationManager>();
            services.AddScoped(typeof(INotificationRepo), typeof(NotificationRepo));
            services.AddScoped<INotificationBL, NotificationBL>();
            // SignalR asks IUserIdProvider for each hub connection's user identifier, which is
            // what Clients.User targets. As a singleton, one CustomUserIdProvider serves every
            // connection, so it should work from the connection context it is given.
            services.AddSingleton<IUserIdProvider, CustomUserIdProvider>();
            services.AddScoped<IMailBusiness, MailBusiness>();
            services.AddScoped<ISendMailService, SendMailService>();
            services.AddScoped<IWhatsAppBusiness, WhatsAppBusiness>();
            services.AddScoped<IOutSystemBL, OutSystemBL>();
            // Typed-client registration: OutSystemManager is registered as transient and gets an
            // HttpClient from the factory in its constructor. Unlike its scoped neighbours, each
            // resolution yields a new instance.
            services.AddHttpClient<IOutSystemManager, OutSystemManager>();
            // Both types are fully qualified to pick one IWhatsAppService among the imported
            // namespaces. The global:: prefix is needed because, inside
            // Cyvato.Soldaro.Application, a bare Soldaro would bind to Cyvato.Soldaro rather than
            // the top-level Soldaro namespace.
            services.AddScoped<Cyvato.Soldaro.Integration.Interfaces.IWhatsAppService, global::Soldaro.Infrastructure.Services.WhatsAppService>();
            services.AddScoped<IAgentStatusBL, AgentStatusBL>();
            // IAgentBL already has a descriptor above. Resolving a single IAgentBL uses this later
            // one, while IEnumerable<IAgentBL> would yield two AgentBL instances.
            services.AddScoped<IAgentBL, AgentBL>();
            // One CommonUOW per scope, shared by all services in that scope that depend on
            // ICommonUOW.
            services.AddScoped<ICommonUOW ,CommonUOW>();
            services.AddScoped<ITeamTargetBL, TeamTargetBL>();
            services.AddScoped<IEmployeeTargetBL, EmployeeTargetBL>();

            services.AddScoped<IDepartmentBL, DepartmentBL>();
            services.AddScoped<IPositionBL, PositionBL>();
            services.AddScoped<IPositionNameBL, PositionNameBL>();
            services.AddScoped<IClientGroupBL, ClientGroupBL>();
            services.AddScoped<IBranchBL, BranchBL>();
            services.AddScoped<IFiscalPositionBL, FiscalPositionBL>();
            services.AddScoped<ITaxesIDBL, TaxesIDBL>();

            // Every consumer of IGeoDistanceCalculator gets this implementation, so replacing the
            // class here changes distance results for all of them at once.
            services.AddScoped<IGeoDistanceCalculator, HaversineDistanceCalculator>();

            services.AddScoped<IOrderBL, OrderBL>();
            services.AddScoped<IOrderPenddingBL, OrderPenddingBL>();
            services.AddScoped<IOrderTargetBL, OrderTargetBL>();
            services.AddScoped<IOrderReportBL, OrderReportBL>();
            services.AddScoped<IReviewQuestionBL, ReviewQuestionBL>();
            services.AddScoped<IReviewAnswerBL, ReviewAnswerBL>();
            services.AddScoped<IClientReviewFinalResultBL, ClientReviewFinalResultBL>();
            services.AddScoped<IClientReviewBL, ClientReviewBL>();
            services.AddScoped<IClientReviewActionDoingBL, ClientReviewActionDoingBL>();
            services.AddScoped<ILeadsBL,LeadsBL>();
            services.AddScoped<IExpensesOrderBL, ExpensesOrderBL>();
            services.AddScoped<IOrderAssignBL, OrderAssignBL>();
            services.AddScoped<IEvaluationBL, EvaluationBL>();
            services.AddScoped<IInvoiceBL,InvoiceBL>();
            services.AddScoped<IStoreBL,StoreBL>();
            services.AddScoped<IStoreItemBL,StoreItemBL>();
            services.AddScoped<IStoreItemUnitBL, StoreItemUnitBL>();
            services.AddScoped<IApprovalSettingBL,ApprovalSettingBL>();
            services.AddScoped<IApprovalTransactionTypeBL,ApprovalTransactionTypeBL>();
            services.AddScoped<IStockBL,StockBL>();
            services.AddScoped<IUnitBL, UnitBL>();
            services.AddScoped<IItemGroupBL, ItemGroupBL>();

            services.AddScoped<IApprovalRequestBL,ApprovalRequestBL>();
            // The typeof overload is equivalent to AddScoped<IApprovalRequestManager,
            // ApprovalRequestManager>().
            services.AddScoped(typeof(IApprovalRequestManager), typeof(ApprovalRequestManager));

            services.AddScoped<IOfferOrderBL, OfferOrderBL>();
            services.AddScoped<IShippingTruckBL, ShippingTruckBL>();
            services.AddScoped<IRequestPersonSalesBL, RequestPersonSalesBL>();
            services.AddScoped<IOrderReceivedBL, OrderReceivedBL>();
            services.AddScoped<IPriceListMasterBL, PriceListMasterBL>();
            services.AddScoped<IOrderSaleReport, OrderSaleReport>();
            services.AddScoped<IVisitObjectiveBL, VisitObjectiveBL>();
            services.AddScoped<IVisitTypeBL, VisitTypeBL>();
            services.AddScoped<IRepresentativeVisitPlanDetailBL, RepresentativeVisitPlanDetailBL>();
            services.AddScoped<IRepresentativeVisitPlanMasterBL, RepresentativeVisitPlanMasterBL>();
            services.AddScoped<ISalesRequestBL, SalesRequestBL>();
            services.AddScoped<IVisitCancelReasonBL, VisitCancelReasonBL>();
            services.AddScoped<IVisitRescheduleReasonBL, VisitRescheduleReasonBL>();
            services.AddScoped<IVisitCategoryBL, VisitCategoryBL>();
            services.AddScoped<ISalesStatisticBL, SalesStatisticBL>();
            services.AddScoped<IInvoiceMasterBL, InvoiceMasterBL>();
            services.AddScoped<IClientCollectionPaymentDistributor, ClientCollectionPaymentDistributor>();
            // Scoped like the invoice and collection services next to it, so all of them in one
            // scope share this manager instance.
            services.AddScoped(typeof(IInvoiceManager), typeof(InvoiceManager));
            services.AddScoped<IClientCollectionBL, ClientCollectionBL>();
            services.AddScoped<ILandingBL, LandingBL>();
            services.AddScoped<IPlatformLandingBL, PlatformLandingBL>();
            services.AddScoped<ICustomerRequestBL, CustomerRequestBL>();
            services.AddScoped<IProductOfferBL, ProductOfferBL>();
            services.AddScoped<IReportBuilderBl, ReportBuilderBl>();
            services.AddScoped<ISalesManReportBl, SalesManReportBl>();
            services.AddScoped<IReportManager, ReportManager>();
            // Returning the collection lets the host chain further registrations after
            // AddApplication.
            return services;
		}
	}
}
