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

namespace Cyvato.Soldaro.Application.AutoMappers
{
    public partial class ApplicationMapperProfiles : Profile
    {
        public ApplicationMapperProfiles()
        {
            // AcceptanceLevel Entity To Dto
            CreateMap<AcceptanceLevel, AcceptanceLevelDto>()
                .ForMember(opt => opt.JopTitleStr, e => e.MapFrom(src => src.Jobtitle.NameEn))
                .ForMember(opt => opt.AcceptanceLevelNameStr,
                    e => e.MapFrom(src => src.Acceptancelevel.AcceptanceLevelTitle));

            // HasMap depends only on whether ExternalId is null. Any non-null value, even an empty
            // one, counts as mapped.
            CreateMap<OrderDetailVM, OrderDetailDto>()
                .ForMember(opt => opt.HasMap, e => e.MapFrom(src => src.ExternalId == null ? false : true));

            // Team, service and work-time names are joined with ", " in collection order. An empty
            // collection gives an empty string. Each navigation must be loaded or the names come
            // out missing.
            CreateMap<TbOrder, OrderDetailDto>()
                .ForMember(opt => opt.TeamNames, e => e.MapFrom(src => string.Join(", ", src.TbOrderTeams.Select(t => t.TeamCodeNavigation.TeamName))))
                .ForMember(opt => opt.Services, e => e.MapFrom(src => string.Join(", ", src.TbOrderServices.Select(s => s.ServiceCodeNavigation.ServiceName))))
                .ForMember(opt => opt.WorkTimes, e => e.MapFrom(src => string.Join(", ", src.TbOrderTeams.Select(t => t.WorkTimeCodeNavigation.WorkTime))))
                .ForMember(opt => opt.TotalTaxNet, e => e.MapFrom(src => 
                    (src.TotalBeforVat + src.Vat).ToString("N2")));

            // Keep these members identical to the OrderDetailDto map so both views show the same
            // team, service, work-time and total text.
            CreateMap<TbOrder, OrderAssignedDetailDto>()
                .ForMember(opt => opt.TeamNames, e => e.MapFrom(src => string.Join(", ", src.TbOrderTeams.Select(t => t.TeamCodeNavigation.TeamName))))
                .ForMember(opt => opt.Services, e => e.MapFrom(src => string.Join(", ", src.TbOrderServices.Select(s => s.ServiceCodeNavigation.ServiceName))))
                .ForMember(opt => opt.WorkTimes, e => e.MapFrom(src => string.Join(", ", src.TbOrderTeams.Select(t => t.WorkTimeCodeNavigation.WorkTime))))
                .ForMember(opt => opt.TotalTaxNet, e => e.MapFrom(src => (src.TotalBeforVat + src.Vat).ToString("N2")));

            // Picks the date of the latest call from the counter. 0 gives null, 1 and 2 pick
            // CallDate1 and CallDate2, and any other value, including negatives or counts above 3,
            // falls through to CallDate3.
            CreateMap<TbPending, OrderPendingGetDto>()
                .ForMember(opt => opt.LastCallDate, e => e.MapFrom(src => 
                  src.CallCounter == 0 ? (DateTime?)null :
                  src.CallCounter == 1 ? src.CallDate1 :
                  src.CallCounter == 2 ? src.CallDate2 : src.CallDate3));

            // TotalQuantityDelivery is the sum of DeliveryQuantity over all details. It is 0 when there
            // are no details.
            CreateMap<OfferOrderMaster, OfferOrderDto>()
            .ForMember(opt => opt.TotalQuantityDelivery, e => e
                .MapFrom(src => src.OfferOrderDetails.Sum(x => x.DeliveryQuantity)));

            // Same totalling rule as offers: DeliveryQuantity summed, 0 when there are no details.
            CreateMap<SalesRequestMaster, SalesRequestDto>()
            .ForMember(opt => opt.QuantityTotal, e => e
                .MapFrom(src => src.SalesRequestDetails.Sum(x => x.DeliveryQuantity)));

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


            // Objective names follow the same per-call culture rule as the view DTO: Arabic only
            // for "ar", English otherwise.
            CreateMap<RepresentativeVisitPlanDetail, GetVisitSummaryDto>()
            .ForMember(opt => opt.VisitObjectivePlans, e => e
            .MapFrom(src => src.VisitObjectivePlans.Select(a => System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ar" ? a.VisitObjective.NameAr : a.VisitObjective.NameEn)));

            // Only visits with status Complete are counted, so planned or other visits don't raise
            // VisitsCompleteCount.
            CreateMap<RepresentativeVisitPlanMaster, RepresentativeVisitPlanMasterDto>()
                .ForMember(opt => opt.VisitsCompleteCount, e => e
                .MapFrom(src => src.Visits.Count(a => a.Status == VisitStatus.Complete)));
            #region ClientReview
            // ToDictionary throws if two answers share a ReviewQuestionId, so a review must hold
            // at most one answer per question.
            CreateMap<ClientReview, ClientReviewGetByIdDto>()
            .ForMember(opt => opt.ClientReviewAnswers, e => e
                .MapFrom(src => src.ClientReviewAnswers.ToDictionary(item => item.ReviewQuestionId, item => item.Value)));
            #endregion

            #region ApprovalSetting
            // Both names join the position id, department and position name with commas, e.g. 7 +
            // "Sales" + "Manager" gives "7,Sales,Manager". Anything splitting on commas breaks if
            // a name contains one. Position, Department and PositionName must be loaded.
            CreateMap<ApprovalSettingStep, ApprovalSettingStepByIdDto>()
                .ForMember(opt => opt.PositionName, e => e
                    .MapFrom(src => src.PositionId + "," + src.Position.Department.NameEn + "," + src.Position.PositionName.NameEn))
                .ForMember(opt => opt.PositionNameAr, e => e
                    .MapFrom(src => src.PositionId + "," + src.Position.Department.NameAr + "," + src.Position.PositionName.NameAr));


            #endregion
        }
    }
}
