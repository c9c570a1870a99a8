/*
 * Builds one AutoMapper profile that links the persistence entities to the application DTOs, with
 * every map registered in the constructor. Most maps copy members by matching names. The ForMember
 * entries build display values instead: joined name lists, localized names, sums, counts, picked
 * dates and formatted totals, all read through navigation properties. Those navigations must be
 * loaded on the source object, or the derived values cannot be filled. ReverseMap entries add the
 * opposite direction, so one edit DTO serves both for loading an entity into a form and for
 * writing the form back.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Adminstration.Adminstration.AcceptanceLevel;
using Cyvato.Soldaro.Core.Entities.Adminstration.Adminstration;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Stores;

using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.Dtos.Store;
using Core.Common.Dto;
using Cyvato.Soldaro.Application.Dtos.BasicData;
using Cyvato.Soldaro.Application.Dtos.CRM;
using Cyvato.Soldaro.Application.Dtos.CustomerRequest;
using Cyvato.Soldaro.Application.Dtos.Evaluation;
using Cyvato.Soldaro.Application.Dtos.Expenses;
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Invoice;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.Dtos.Marketing;
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Marketing;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.Dtos.ShiftDto;
using Cyvato.Soldaro.Core.Entities.TaskModule;

namespace Cyvato.Soldaro.Application.AutoMappers
{
    public partial class ApplicationMapperProfiles : Profile
    {
        /// <summary>
        /// AutoMapper collects a profile's maps from its constructor, so a new pair is added here
        /// as another CreateMap call. The order of the calls does not matter, because element maps
        /// used by collection members are looked up when the configuration is built, not when each
        /// line runs.
        /// </summary>
        public ApplicationMapperProfiles()
        {
            // AcceptanceLevel Entity To Dto
            CreateMap<AcceptanceLevel, AcceptanceLevelDto>()
                .ForMember(opt => opt.JopTitleStr, e => e.MapFrom(src => src.Jobtitle.NameEn))
                .ForMember(opt => opt.AcceptanceLevelNameStr,
                    e => e.MapFrom(src => src.Acceptancelevel.AcceptanceLevelTitle));

            // HasMap reflects only whether ExternalId is set. For example, a null ExternalId gives
            // false and any non-null value gives true; the value itself is never inspected.
            CreateMap<OrderDetailVM, OrderDetailDto>()
                .ForMember(opt => opt.HasMap, e => e.MapFrom(src => src.ExternalId == null ? false : true));

            // TeamNames and WorkTimes both walk TbOrderTeams in the same order, so the i-th team
            // name lines up with the i-th work time. An order with no teams or no services gets an
            // empty string, since string.Join over nothing yields "". TotalTaxNet adds
            // TotalBeforVat and Vat and formats the sum with "N2", which gives two decimals and
            // group separators in the current culture. For example, 1000 + 150 gives "1,150.00"
            // under en-US.
            CreateMap<TbOrder, OrderDetailDto>()
                .ForMember(opt => opt.TeamNames, e => e.MapFrom(src => string.Join(", ", src.TbOrderTeams.Select(t => t.TeamCodeNavigation.TeamName))))
                .ForMember(opt => opt.Services, e => e.MapFrom(src => string.Join(", ", src.TbOrderServices.Select(s => s.ServiceCodeNavigation.ServiceName))))
                .ForMember(opt => opt.WorkTimes, e => e.MapFrom(src => string.Join(", ", src.TbOrderTeams.Select(t => t.WorkTimeCodeNavigation.WorkTime))))
                .ForMember(opt => opt.TotalTaxNet, e => e.MapFrom(src => 
                    (src.TotalBeforVat + src.Vat).ToString("N2")));

            // Applies the same joining and total rules as OrderDetailDto above, for the
            // assigned-order view. A change to one of the two maps should be made in the other as
            // well, or the two screens will disagree.
            CreateMap<TbOrder, OrderAssignedDetailDto>()
                .ForMember(opt => opt.TeamNames, e => e.MapFrom(src => string.Join(", ", src.TbOrderTeams.Select(t => t.TeamCodeNavigation.TeamName))))
                .ForMember(opt => opt.Services, e => e.MapFrom(src => string.Join(", ", src.TbOrderServices.Select(s => s.ServiceCodeNavigation.ServiceName))))
                .ForMember(opt => opt.WorkTimes, e => e.MapFrom(src => string.Join(", ", src.TbOrderTeams.Select(t => t.WorkTimeCodeNavigation.WorkTime))))
                .ForMember(opt => opt.TotalTaxNet, e => e.MapFrom(src => (src.TotalBeforVat + src.Vat).ToString("N2")));

            // CallCounter picks which stored call date is the latest. A counter of 0 gives null, 1
            // gives CallDate1 and 2 gives CallDate2. Every other value falls through to CallDate3,
            // so a counter of 5, or a negative counter, also yields CallDate3.
            CreateMap<TbPending, OrderPendingGetDto>()
                .ForMember(opt => opt.LastCallDate, e => e.MapFrom(src => 
                  src.CallCounter == 0 ? (DateTime?)null :
                  src.CallCounter == 1 ? src.CallDate1 :
                  src.CallCounter == 2 ? src.CallDate2 : src.CallDate3));

            // TotalQuantityDelivery is the sum of DeliveryQuantity over all details. It is 0 when there
            // are no details.
            CreateMap<OfferOrderMaster, OfferOrderDto>()
            .ForMember(opt => opt.TotalQuantityDelivery, e => e
                .MapFrom(src => src.OfferOrderDetails.Sum(x => x.DeliveryQuantity)))
            .ForMember(d => d.ClientName, o => o.MapFrom(s => s.Client.AgentName))
            .ForMember(d => d.SalsePersonName, o => o.MapFrom(s => s.SalsePerson.EmployeeName));

            // QuantityTotal is the sum of DeliveryQuantity over all request details and is 0 when
            // there are none. ClientName and SalsePersonName are read from the Client and
            // SalsePerson navigations, which must be loaded for these names to appear.
            CreateMap<SalesRequestMaster, SalesRequestDto>()
            .ForMember(opt => opt.QuantityTotal, e => e
                .MapFrom(src => src.SalesRequestDetails.Sum(x => x.DeliveryQuantity)))
            .ForMember(d => d.ClientName, o => o.MapFrom(s => s.Client.AgentName))
            .ForMember(d => d.SalsePersonName, o => o.MapFrom(s => s.SalsePerson.EmployeeName));

            // VisitObjectivePlans lists the ids in link order, with no de-duplication.
            CreateMap<RepresentativeVisitPlanDetail, GetRepresentativeVisitPlanDetailByIdDto>().ForMember(opt => opt.VisitObjectivePlans, e => e
            .MapFrom(src => src.VisitObjectivePlans.Select(a => a.VisitObjectiveId)));

            // IsRaf is true when any plan objective has id 3. That literal must stay in
            // step with the stored objective ids.
            CreateMap<RepresentativeVisitPlanDetail, GetRepresentativeVisitPlanDetailViewDto>()
                .ForMember(opt => opt.IsRaf, e => e
                    .MapFrom(src => src.VisitObjectivePlans.Any(a => a.VisitObjectiveId == 3)))
                .ForMember(opt => opt.ObjectivePlans, e => e
                    .MapFrom(src => src.VisitObjectivePlans.Select(a => a.VisitObjectiveId)))
                .ForMember(opt => opt.VisitObjectivePlans, e => e
                    .MapFrom(src => src.VisitObjectivePlans.Select(a => System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ar" ? a.VisitObjective.NameAr : a.VisitObjective.NameEn)));


            // Each objective name is chosen per element at mapping time from the current UI
            // culture of the thread doing the mapping. A culture such as "ar-SA" has the
            // two-letter code "ar" and gets NameAr; any other culture, for example "en-US", gets
            // NameEn. The same rule is used by the view DTO map above.
            CreateMap<RepresentativeVisitPlanDetail, GetVisitSummaryDto>()
            .ForMember(opt => opt.VisitObjectivePlans, e => e
            .MapFrom(src => src.VisitObjectivePlans.Select(a => System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ar" ? a.VisitObjective.NameAr : a.VisitObjective.NameEn)));

            // Only visits with status Complete are counted, so planned or other visits don't raise
            // VisitsCompleteCount.
            CreateMap<RepresentativeVisitPlanMaster, RepresentativeVisitPlanMasterDto>()
                .ForMember(opt => opt.VisitsCompleteCount, e => e
                .MapFrom(src => src.Visits.Count(a => a.Status == VisitStatus.Complete)));
            #region ClientReview
            // Answers become a dictionary from ReviewQuestionId to Value. ToDictionary throws if
            // two answers share a question id, so such a review fails to map. A review with no
            // answers maps to an empty dictionary.
            CreateMap<ClientReview, ClientReviewGetByIdDto>()
            .ForMember(opt => opt.ClientReviewAnswers, e => e
                .MapFrom(src => src.ClientReviewAnswers.ToDictionary(item => item.ReviewQuestionId, item => item.Value)));
            #endregion

            #region ApprovalSetting
            // Both names are built as "PositionId,department name,position name" in one language
            // each. For example, id 7 in department "Sales" with position "Manager" gives
            // "7,Sales,Manager". Position, its Department and its PositionName must all be loaded
            // for the text to be complete.
            CreateMap<ApprovalSettingStep, ApprovalSettingStepByIdDto>()
                .ForMember(opt => opt.PositionName, e => e
                    .MapFrom(src => src.PositionId + "," + src.Position.Department.NameEn + "," + src.Position.PositionName.NameEn))
                .ForMember(opt => opt.PositionNameAr, e => e
                    .MapFrom(src => src.PositionId + "," + src.Position.Department.NameAr + "," + src.Position.PositionName.NameAr));


            #endregion

            #region BasicData
            // The edit DTO maps in both directions for editing. Reading uses the separate one-way
            // GeneralSettingGetDto map.
            CreateMap<GeneralSettingEditDto, GeneralSetting>().ReverseMap();
            CreateMap<GeneralSetting, GeneralSettingGetDto>();
            // Only the entity-to-DTO direction is registered for banners here.
            CreateMap<TbBanner, BannerEditDto>();
            #endregion
            #region Crm
            // The Crm edit DTOs map both ways purely by member name, so a renamed property on
            // either side silently stops being copied.
            CreateMap<LeadsEditDto, Leads>().ReverseMap();
            CreateMap<ClientReviewActionDoingEditDto, ClientReviewActionDoing>().ReverseMap();
            CreateMap<ClientReviewEditDto, ClientReview>().ReverseMap();
            CreateMap<ClientReviewFinalResultEditDto, ClientReviewFinalResult>().ReverseMap();
            CreateMap<ReviewAnswerEditDto, ReviewAnswer>().ReverseMap();
            CreateMap<ReviewQuestionEditDto, ReviewQuestion>().ReverseMap();
            // ClientName is flattened from the review's Client.AgentName.
            CreateMap<ClientReview, ClientReviewGetDto>()
                .ForMember(d => d.ClientName, o => o.MapFrom(s => s.Client.AgentName));
            // TeamName is read two navigations deep, through Order and then TeamCodeNavigation, so
            // both must be loaded.
            CreateMap<ClientReview, ClientReviewPriceGetDto>()
                .ForMember(d => d.ClientName, o => o.MapFrom(s => s.Client.AgentName))
                .ForMember(d => d.Mobile, o => o.MapFrom(s => s.Client.Mobile))
                .ForMember(d => d.TeamName, o => o.MapFrom(s => s.Order.TeamCodeNavigation.TeamName));
            CreateMap<ClientReviewActionDoing, ClientReviewActionDoingGetDto>();
            CreateMap<ClientReviewFinalResult, ClientReviewFinalResultGetDto>();
            // LeadsTypeName is LeadsTypes converted with ToString, so it follows that type's own
            // text rather than a translated label.
            CreateMap<Leads, LeadsGetDto>()
                .ForMember(d => d.CityName, o => o.MapFrom(s => s.City.CityName))
                .ForMember(d => d.ChannelName, o => o.MapFrom(s => s.Channel.ChannelName))
                .ForMember(d => d.LeadsTypeName, o => o.MapFrom(s => s.LeadsTypes.ToString()));
            CreateMap<ReviewAnswer, ReviewAnswerGetDto>();
            CreateMap<ReviewQuestion, ReviewQuestionGetDto>();
            #endregion
            #region Customers
            CreateMap<CustomerRequestEditDto, CustomerRequest>().ReverseMap();
            // ClientGroupName always takes the Arabic NameAr, whatever the UI culture, unlike the
            // culture-based visit objective names.
            CreateMap<CustomerRequest, CustomerRequestGetDto>()
                .ForMember(d => d.ClientGroupName, o => o.MapFrom(s => s.ClientGroup.NameAr))
                .ForMember(d => d.CityName, o => o.MapFrom(s => s.City.CityName));
            #endregion
            #region Evaluation
            // EvaluationServices on the DTO feeds TbEvaluationServices on the entity, and each
            // element is converted by the EvaluationServiceEditDto map registered next.
            CreateMap<EvaluationEditDto, TbEvaluation>()
                .ForMember(d => d.TbEvaluationServices, o => o.MapFrom(s => s.EvaluationServices));
            CreateMap<EvaluationServiceEditDto, TbEvaluationService>();
            CreateMap<EvaluationFinishEditDto, TbEvaluationFinish>();
            // Each name is read from its navigation property, and the service list is converted
            // through the TbEvaluationService map below.
            CreateMap<TbEvaluation, EvaluationDto>()
                .ForMember(d => d.AgentName, o => o.MapFrom(s => s.AgentCodeNavigation.AgentName))
                .ForMember(d => d.Mobile, o => o.MapFrom(s => s.AgentCodeNavigation.Mobile))
                .ForMember(d => d.CityName, o => o.MapFrom(s => s.CityCodeNavigation.CityName))
                .ForMember(d => d.DistrictName, o => o.MapFrom(s => s.DistrictCodeNavigation.DistrictName))
                .ForMember(d => d.TeamName, o => o.MapFrom(s => s.TeamCodeNavigation.TeamName))
                .ForMember(d => d.Evaluationservices, o => o.MapFrom(s => s.TbEvaluationServices));
            CreateMap<TbEvaluationService, EvaluationServiceDto>();
            #endregion
            #region Finance
            // Collections and invoice masters map both ways; invoice payments map only from the
            // edit DTO to the entity.
            CreateMap<ClientCollectionEditDto, ClientCollection>().ReverseMap();
            CreateMap<EditInvoiceMasterDto, InvoiceMaster>().ReverseMap();
            CreateMap<EditInvoicePaymentDto, InvoicePayment>();
            // ClientName and PaymentTypeName come from the Client and PaymentType navigations.
            CreateMap<ClientCollection, ClientCollectionGetDto>()
                .ForMember(d => d.ClientName, o => o.MapFrom(s => s.Client.AgentName))
                .ForMember(d => d.PaymentTypeName, o => o.MapFrom(s => s.PaymentType.PaymentTypeName));
            CreateMap<InvoiceMaster, InvoiceMasterGetDto>();
            #endregion
            #region Hr
            // The Hr edit DTOs map both ways by member name.
            CreateMap<EditClientGroupDto, ClientGroup>().ReverseMap();
            CreateMap<EditDepartmentDto, Department>().ReverseMap();
            CreateMap<EditPositionDto, Position>().ReverseMap();
            CreateMap<EditPositionNameDto, PositionName>().ReverseMap();
            CreateMap<EmployeeTargetEditDto, EmployeeTarget>().ReverseMap();
            CreateMap<TeamTargetEditDto, TeamTarget>().ReverseMap();
            CreateMap<ClientGroup, ClientGroupDto>();
            // Both head-of-department names go through HeadOfDepartment and its PositionName, one
            // per language.
            CreateMap<Department, DepartmentDto>()
                .ForMember(d => d.HeadOfDepartmentNameEn, o => o.MapFrom(s => s.HeadOfDepartment.PositionName.NameEn))
                .ForMember(d => d.HeadOfDepartmentNameAr, o => o.MapFrom(s => s.HeadOfDepartment.PositionName.NameAr));
            // Shift changes and holidays fill BaseListDto only through matching member names.
            // Unlike the visit reason maps further down, Name is not set explicitly here.
            CreateMap<EmployeeChangeShift, BaseListDto>();
            CreateMap<EmployeeHoliday, BaseListDto>();
            // EmployeeName comes from the Employee navigation.
            CreateMap<EmployeeTarget, EmployeeTargetDto>()
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => s.Employee.EmployeeName));
            CreateMap<Position, PositionDto>();
            CreateMap<PositionName, PositionNameDto>();
            CreateMap<TbAgent, AgentNoLocationDto>();
            CreateMap<TeamTarget, TeamTargetDto>()
                .ForMember(d => d.TeamName, o => o.MapFrom(s => s.Team.TeamName));
            #endregion
            #region Invoice
            // Invoices map from the edit DTO to the entity, and the service rows are converted by
            // the InvoiceServiceDto map.
            CreateMap<InvoiceEditDto, TbInvoice>();
            CreateMap<InvoiceServiceDto, TbInvoiceService>();
            // PaymentTypeName is read through PaymentTypeCodeNavigation.
            CreateMap<TbInvoice, InvoiceDto>()
                .ForMember(d => d.PaymentTypeName, o => o.MapFrom(s => s.PaymentTypeCodeNavigation.PaymentTypeName));
            #endregion
            #region Lookup
            // Branches, fiscal positions and tax ids map both ways; the rest of this group maps
            // only from entity to DTO.
            CreateMap<EditBranchDto, Branch>().ReverseMap();
            CreateMap<EditFiscalPositionDto, FiscalPosition>().ReverseMap();
            CreateMap<EditTaxesIDDto, TaxesID>().ReverseMap();
            CreateMap<Branch, BranchDto>();
            CreateMap<FiscalPosition, FiscalPositionDto>();
            // The lookup entities fill their edit DTOs by member name, one direction only.
            CreateMap<Region, RegionEditDto>();
            CreateMap<TaxesID, TaxesIDDto>();
            CreateMap<TbCancelReason, CancelReasonEditDto>();
            CreateMap<TbChannel, ChannelEditDto>();
            CreateMap<TbCity, CityEditDto>();
            CreateMap<TbDistrict, DistrictEditDto>();
            CreateMap<TbEmployee, EmployeeEditDto>();
            CreateMap<TbExpensesItem, ExpensesItemEditDto>();
            CreateMap<TbReturnReason, ReturnReasonEditDto>();
            CreateMap<TbService, ServiceEditDto>();
            CreateMap<TbServiceCategory, ServiceCategoryEditDto>();
            CreateMap<TbTeam, TeamEditDto>();
            CreateMap<TbTeamEmployee, TeamEmployeeEditDto>();
            CreateMap<TbWorkTime, WorkTimeEditDto>();
            #endregion
            #region Marketing
            // Product offers map both ways for editing and one way for display.
            CreateMap<EditProductOfferDto, ProductOffer>().ReverseMap();
            CreateMap<ProductOffer, ProductOfferDto>();
            #endregion
            #region Order
            // Fills a TbOrder from InvoiceOrderDto by member name only.
            CreateMap<InvoiceOrderDto, TbOrder>();
            // The DTO's child lists are renamed onto the entity's Tb-prefixed collections, and
            // Agent onto AgentCodeNavigation. Each child element is converted by the service,
            // team, location and payment maps that follow.
            CreateMap<OrderEditDto, TbOrder>()
                .ForMember(d => d.AgentCodeNavigation, o => o.MapFrom(s => s.Agent))
                .ForMember(d => d.TbOrderServices, o => o.MapFrom(s => s.OrderServices))
                .ForMember(d => d.TbOrderTeams, o => o.MapFrom(s => s.OrderTeams))
                .ForMember(d => d.TbOrderLocations, o => o.MapFrom(s => s.OrderLocations))
                .ForMember(d => d.TbOrderPayments, o => o.MapFrom(s => s.OrderPayments)).ReverseMap();
            // Services and teams get both directions through ReverseMap. Locations and payments
            // get both directions through the pairs of one-way maps just below.
            CreateMap<OrderServiceEditDto, TbOrderService>().ReverseMap();
            CreateMap<OrderTeamEditDto, TbOrderTeam>().ReverseMap();
            CreateMap<TbOrderLocation, OrderLocationEditDto>();
            CreateMap<TbOrderPayment, OrderPaymentEditDto>();
            CreateMap<OrderLocationEditDto, TbOrderLocation>();
            CreateMap<OrderPaymentEditDto, TbOrderPayment>();
            CreateMap<OrderTargetEditDto, OrderTarget>().ReverseMap();
            // Pending orders map only from the edit DTO to the entity.
            CreateMap<PendingEditDto, TbPending>();
            // Unlike the OrderDetailDto map, this map sets no member explicitly; every value is
            // copied by name.
            CreateMap<OrderDetailVM, OrderDetailAfterSaleDto>();
            CreateMap<OrderTarget, OrderTargetDto>();
            // AgentName and Mobile come from AgentCodeNavigation, and CityName from
            // CityCodeNavigation.
            CreateMap<TbOrder, OrderDto>()
                .ForMember(d => d.AgentName, o => o.MapFrom(s => s.AgentCodeNavigation.AgentName))
                .ForMember(d => d.Mobile, o => o.MapFrom(s => s.AgentCodeNavigation.Mobile))
                .ForMember(d => d.CityName, o => o.MapFrom(s => s.CityCodeNavigation.CityName));
            CreateMap<TbOrder, OrderLookUpDto>();
            // PaymentTypeName is read through PaymentTypeCodeNavigation.
            CreateMap<TbOrderPayment, PaymentDetailDto>()
                .ForMember(d => d.PaymentTypeName, o => o.MapFrom(s => s.PaymentTypeCodeNavigation.PaymentTypeName));
            // ServiceName is read through ServiceCodeNavigation.
            CreateMap<TbOrderService, ServiceAndPaymentDto>()
                .ForMember(d => d.ServiceName, o => o.MapFrom(s => s.ServiceCodeNavigation.ServiceName));
            CreateMap<TbPaymentType, PaymentTypeEditDto>();
            #endregion
            #region Sales
            // Price list details map only into the entity, while the master map below also works
            // in reverse.
            CreateMap<PriceListDetailEditDto, PriceListDetail>();
            CreateMap<PriceListMasterEditDto, PriceListMaster>().ReverseMap();
            CreateMap<EditOfferOrderDto, OfferOrderMaster>().ReverseMap();
            CreateMap<EditRepresentativeVisitPlanDetailDto, RepresentativeVisitPlanDetail>().ReverseMap();
            CreateMap<EditRepresentativeVisitPlanMasterDto, RepresentativeVisitPlanMaster>().ReverseMap();
            CreateMap<EditSalesOrderReceivedMasterDto, SalesOrderReceivedMaster>().ReverseMap();
            CreateMap<EditSalesRequestDto, SalesRequestMaster>().ReverseMap();
            CreateMap<EditShippingTruckDto, ShippingTruck>().ReverseMap();
            CreateMap<EditVisitObjectiveDto, VisitObjective>().ReverseMap();
            CreateMap<EditVisitTypeDto, VisitType>().ReverseMap();
            CreateMap<RequestPersonSalesEditDto, RequestPersonSales>().ReverseMap();
            CreateMap<OfferOrderHistory, OfferOrderHistoryDto>();
            // ClientGroupName takes the Arabic NameAr, regardless of culture.
            CreateMap<PriceListMaster, PriceListMasterGetDto>()
                .ForMember(d => d.ClientGroupName, o => o.MapFrom(s => s.ClientGroup.NameAr));
            // ClientName comes from the Client navigation. The visit type name is always the
            // Arabic NameAr.
            CreateMap<RepresentativeVisitPlanDetail, RepresentativeVisitPlanDetailDto>()
                .ForMember(d => d.ClientName, o => o.MapFrom(s => s.Client.AgentName))
                .ForMember(d => d.VisitTypenameAr, o => o.MapFrom(s => s.VisitType.NameAr));
            // SalesPersonName comes from the SalesPerson navigation.
            CreateMap<RepresentativeVisitPlanMaster, GetRepresentativeVisitPlanMasterByIdDto>()
                .ForMember(d => d.SalesPersonName, o => o.MapFrom(s => s.SalesPerson.EmployeeName));
            CreateMap<RequestPersonSales, RequestPersonSalesGetDto>()
                .ForMember(d => d.ClientName, o => o.MapFrom(s => s.Client.AgentName));
            // Client and salesperson names are reached through OfferOrderMaster. The received
            // order must have its offer order loaded, together with that order's Client and
            // SalsePerson.
            CreateMap<SalesOrderReceivedMaster, GetSalesOrderReceivedMasterDto>()
                .ForMember(d => d.ClientName, o => o.MapFrom(s => s.OfferOrderMaster.Client.AgentName))
                .ForMember(d => d.SalsePersonName, o => o.MapFrom(s => s.OfferOrderMaster.SalsePerson.EmployeeName));
            // TruckDriverName comes from the TruckDriver employee.
            CreateMap<ShippingTruck, ShippingTruckDto>()
                .ForMember(d => d.TruckDriverName, o => o.MapFrom(s => s.TruckDriver.EmployeeName));
            CreateMap<VisitObjective, VisitObjectiveDto>();
            CreateMap<VisitType, VisitTypeDto>();
            #endregion
            #region Sales.Visit
            CreateMap<EditVisitCategoryDto, VisitCategory>().ReverseMap();
            CreateMap<VisitCancelReasonEditDto, VisitCancelReason>().ReverseMap();
            CreateMap<VisitRescheduleReasonEditDto, VisitRescheduleReason>().ReverseMap();
            // Cancel and reschedule reasons show their Arabic NameAr as the BaseListDto Name.
            CreateMap<VisitCancelReason, BaseListDto>()
                .ForMember(d => d.Name, o => o.MapFrom(s => s.NameAr));
            CreateMap<VisitCancelReason, VisitCancelReasonDto>();
            // ServiceCategoryName comes from the ServiceCategory navigation.
            CreateMap<VisitCategory, VisitCategoryDto>()
                .ForMember(d => d.ServiceCategoryName, o => o.MapFrom(s => s.ServiceCategory.ServiceCategoryName));
            CreateMap<VisitRescheduleReason, BaseListDto>()
                .ForMember(d => d.Name, o => o.MapFrom(s => s.NameAr));
            CreateMap<VisitRescheduleReason, VisitRescheduleReasonDto>();
            #endregion
            #region Soldaro
            // Expense orders map into the entity by name; the read map adds the item name through
            // ExpensesItemCodeNavigation.
            CreateMap<ExpensesOrderEditDto, TbExpensesOrder>();
            CreateMap<TbExpensesOrder, ExpensesOrderDto>()
                .ForMember(d => d.ExpensesItemName, o => o.MapFrom(s => s.ExpensesItemCodeNavigation.ExpensesItemName));
            #endregion
            #region Stores
            CreateMap<EditItemGroupDto, ItemGroup>().ReverseMap();
            // Dtos.Hr and Dtos.Store are both imported and each defines EditStoreItemUnitDto, so
            // the type must be qualified to tell the two apart. Both DTOs map to and from
            // StoreItemUnit.
            CreateMap<Dtos.Hr.EditStoreItemUnitDto, StoreItemUnit>().ReverseMap();
            CreateMap<EditUnitDto, Unit>().ReverseMap();
            CreateMap<EditApprovalRequestDto, ApprovalRequest>().ReverseMap();
            CreateMap<EditApprovalSettingDto, ApprovalSetting>().ReverseMap();
            CreateMap<EditApprovalTransactionTypeDto, ApprovalTransactionType>().ReverseMap();
            CreateMap<EditStoreDto, Store>().ReverseMap();
            CreateMap<EditStoreItemDto, StoreItem>().ReverseMap();
            // Stocking details map only into the entity, while stocking masters map both ways.
            CreateMap<StockingDetailEditDto, StockingDetail>();
            CreateMap<StockingMasterEditDto, StockingMaster>().ReverseMap();
            CreateMap<ApprovalRequest, ApprovalRequestByIdDto>();
            // The position names come from Position.PositionName in each language. The transaction
            // type name is the Arabic NameAr only.
            CreateMap<ApprovalRequest, ApprovalRequestDto>()
                .ForMember(d => d.PositionNameAr, o => o.MapFrom(s => s.Position.PositionName.NameAr))
                .ForMember(d => d.PositionNameEn, o => o.MapFrom(s => s.Position.PositionName.NameEn))
                .ForMember(d => d.ApprovalTransactionTypeNemeAr, o => o.MapFrom(s => s.ApprovalTransactionType.NameAr));
            CreateMap<ApprovalSetting, ApprovalSettingByIdDto>();
            CreateMap<ApprovalSetting, ApprovalSettingDto>();
            CreateMap<ApprovalTransactionType, ApprovalTransactionTypeDto>();
            CreateMap<ItemGroup, ItemGroupDto>();
            CreateMap<StockingDetail, StockingDetailGetDto>();
            CreateMap<StockingMaster, StockingMasterDto>();
            CreateMap<Store, StoreDto>();
            CreateMap<StoreItem, StoreItemDto>();
            // The Hr variant of StoreItemUnitDto; the Store variant is mapped further down.
            CreateMap<StoreItemUnit, Dtos.Hr.StoreItemUnitDto>();
            CreateMap<Unit, UnitDto>();
            #endregion
            #region Child rows
            // Child rows are mapped both ways so that the collections on their parent edit DTOs
            // convert in each direction.
            CreateMap<ClientReviewAnswerEditDto, ClientReviewAnswer>().ReverseMap();
            // One BranchTaxesDto shape serves both BranchPositions and BranchTaxes. Each entity
            // copies only the members whose names match the DTO.
            CreateMap<BranchTaxesDto, BranchPositions>().ReverseMap();
            CreateMap<BranchTaxesDto, BranchTaxes>().ReverseMap();
            CreateMap<ProductOfferQuantityDto, ProductOfferQuantity>().ReverseMap();
            CreateMap<ProductOfferServiceDto, ProductOfferService>().ReverseMap();
            CreateMap<EditOfferOrderDetailDto, OfferOrderDetail>().ReverseMap();
            CreateMap<EditSalesOrderReceivedDetailDto, SalesOrderReceivedDetail>().ReverseMap();
            CreateMap<EditSalesRequestDetailDto, SalesRequestDetail>().ReverseMap();
            CreateMap<EditVisitObjectivePlanDto, VisitObjectivePlan>().ReverseMap();
            CreateMap<ShippingTruckCityDto, ShippingTruckCity>().ReverseMap();
            CreateMap<Dtos.Store.EditStoreItemUnitDto, StoreItemUnit>().ReverseMap();
            // Day-off, sales-city and team day-off rows map only from entity to edit DTO.
            CreateMap<EmployeeDayOff, EmployeeDayOffEditDto>();
            CreateMap<EmployeeSalesCity, EmployeeSalesCityEditDto>();
            CreateMap<TeamDayOff, TeamDayOffEditDto>();
            // ItemName comes from the item's ServiceName, and UnitName is always the unit's Arabic
            // NameAr. The two detail maps that follow use the same rule.
            CreateMap<OfferOrderDetail, OfferOrderDetailDto>()
                .ForMember(d => d.ItemName, o => o.MapFrom(s => s.Item.ServiceName))
                .ForMember(d => d.UnitName, o => o.MapFrom(s => s.Unit.NameAr));
            CreateMap<SalesOrderReceivedDetail, GetSalesOrderReceivedDetailDto>()
                .ForMember(d => d.ItemName, o => o.MapFrom(s => s.Item.ServiceName))
                .ForMember(d => d.UnitName, o => o.MapFrom(s => s.Unit.NameAr));
            CreateMap<SalesRequestDetail, SalesRequestDetailDto>()
                .ForMember(d => d.ItemName, o => o.MapFrom(s => s.Item.ServiceName))
                .ForMember(d => d.UnitName, o => o.MapFrom(s => s.Unit.NameAr));
            // Visit comments and approval request steps map by member name.
            CreateMap<VisitComment, VisitCommentDto>();
            CreateMap<ApprovalRequestStep, ApprovalRequestStepByIdDto>();
            CreateMap<StoreItemUnit, Dtos.Store.StoreItemUnitDto>();
            // Shift followers and users fill their edit DTOs by member name.
            CreateMap<ShiftFollower, ShiftFollowerEditDto>();
            CreateMap<ShiftUser, ShiftUserEditDto>();
            // Task assignees and followers share one DTO shape, so both are copied by the same
            // member names.
            CreateMap<TaskMasterAssignee, UpdateTaskMasterUserDto>();
            CreateMap<TaskMasterFollower, UpdateTaskMasterUserDto>();
            #endregion
        }
    }
}
