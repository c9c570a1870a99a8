/*
 * Registers AutoMapper maps that turn lookup, HR, service, scheduling and agent entities into DTOs
 * and turn edit DTOs back into entities. AutoMapper runs the constructor once, when the profile is
 * added to a mapper configuration, and the maps declared there are then used by its Map calls.
 * Most entities get three maps: one to a detail DTO, one to BaseListDto for short lists, and one
 * from an edit DTO back to the entity. ForMember lines flatten related records into display names
 * and turn enum values into strings. Maps ending in ReverseMap also register the opposite
 * direction.
 */
using AutoMapper;
using Core.Common.Dto;
using Cyvato.Soldaro.Application.Business.Lookup;
using Cyvato.Soldaro.Application.Dtos.Expenses;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Integration.Dto.OutSystem;


namespace Cyvato.Soldaro.Application.AutoMappers
{
    /// <summary>
    /// Holds no state; every map is declared inside the constructor.
    /// </summary>
    public class LookupProfiles :Profile
    {
        public LookupProfiles()
        {
            // Maps without ForMember copy only properties whose names match. Unmatched names are
            // left for AutoMapper's own flattening rules.
            CreateMap<TbCity, CityDto>();
            CreateMap<TbCity, BaseListDto>();
            CreateMap<CityEditDto, TbCity>();

            // Creator and LastModifier are reduced to their Name values, so RegionDto carries
            // audit names rather than nested user objects.
            CreateMap<Region, RegionDto>()
                .ForMember(dest => dest.CreatorName, opt => opt.MapFrom(src => src.Creator.Name))
                .ForMember(dest => dest.LastModificationName, opt => opt.MapFrom(src => src.LastModifier.Name));
            CreateMap<Region, BaseListDto>();
            CreateMap<RegionEditDto, Region>();

            CreateMap<TbWorkTime, WorkTimeDto>();
            CreateMap<TbWorkTime, BaseListDto>();
            CreateMap<WorkTimeEditDto, TbWorkTime>();
            CreateMap<TbServiceCategory, ServiceCategoryDto>();
            CreateMap<TbServiceCategory, BaseListDto>();
            CreateMap<ServiceCategoryEditDto, TbServiceCategory>();

            // The district's city arrives as a plain CityName taken from CityCodeNavigation.
            CreateMap<TbDistrict, DistrictDto>()
                .ForMember(dest => dest.CityName, opt => opt.MapFrom(src => src.CityCodeNavigation.CityName));

            CreateMap<TbDistrict, BaseListDto>();
            CreateMap<DistrictEditDto, TbDistrict>();

            CreateMap<TbPaymentType, PaymentTypeDto>();
            CreateMap<TbPaymentType, BaseListDto>();
            CreateMap<PaymentTypeEditDto, TbPaymentType>();

            CreateMap<TbReturnReason, ReturnReasonDto>();
            CreateMap<TbReturnReason, BaseListDto>();
            CreateMap<ReturnReasonEditDto, TbReturnReason>();
            CreateMap<TbCancelReason, CancelReasonDto>();
            CreateMap<TbCancelReason, BaseListDto>();
            CreateMap<CancelReasonEditDto, TbCancelReason>();

            CreateMap<TbExpensesItem, ExpensesItemDto>();
            CreateMap<TbExpensesItem, BaseListDto>();
            CreateMap<ExpensesItemEditDto, TbExpensesItem>();
            CreateMap<TbChannel, ChannelDto>();

            CreateMap<TbChannel, BaseListDto>();
            CreateMap<ChannelEditDto, TbChannel>();
            // PositionName joins the position's NameAr, two spaces and the department's NameAr;
            // "A" and "B" become "A  B". Each day-off row yields its WeekDay member name in
            // EmployeeDayOffName and its numeric value in EmployeeDayOff. Both come from the same
            // sequence, so they stay in the same order. Sales cities shrink to a list of CityId
            // values.
            CreateMap<TbEmployee, EmployeeDto>()
                .ForMember(dest => dest.PositionName,
                    opt => opt.MapFrom(src => src.Position.PositionName.NameAr + "  " + src.Position.Department.NameAr))
                .ForMember(dest => dest.EmployeeDayOffName,
                    opt => opt.MapFrom(src => src.EmployeeDayOff.Select(a => a.WeekDay.ToString())))
                .ForMember(dest => dest.EmployeeTypeName, opt => opt.MapFrom(src => src.EmployeeType.ToString()))
                .ForMember(dest => dest.EmployeeDayOff, opt => opt.MapFrom(src => src.EmployeeDayOff.Select(a => (int)a.WeekDay)))
                .ForMember(dest => dest.EmployeeSalesCities, opt => opt.MapFrom(src => src.EmployeeSalesCities.Select(a => a.CityId)))
                .ForMember(dest => dest.EmployeeGroupName, opt => opt.MapFrom(src => src.EmployeeGroup.ToString()));
            CreateMap<TbEmployee, BaseListDto>();
            // Has no custom members, so only same-named properties are copied onto TbEmployee.
            CreateMap<EmployeeEditDto, TbEmployee>();
            // These element maps, with the one below, let AutoMapper convert day-off and
            // sales-city edit items wherever those types appear, including inside collections.
            CreateMap<EmployeeDayOffEditDto, EmployeeDayOff>();
            CreateMap<EmployeeDayOff, EmployeeDayOffDto>();

            CreateMap<EmployeeSalesCityEditDto, EmployeeSalesCity>();

            CreateMap<EmployeeSalesCity, EmployeeSalesCityGetDto>();
            // The team and the employee are each flattened to a name, so the DTO shows both sides
            // of the link.
            CreateMap<TbTeamEmployee, TeamEmployeeDto>()
                .ForMember(dest => dest.TeamName, opt => opt.MapFrom(src => src.TeamCodeNavigation.TeamName))
                .ForMember(dest => dest.EmployeeName,
                    opt => opt.MapFrom(src => src.EmployeeCodeNavigation.EmployeeName));

            CreateMap<TbTeamEmployee, BaseListDto>();

            CreateMap<TeamEmployeeEditDto, TbTeamEmployee>();

            CreateMap<TeamServiceCategoryEditDto, TbTeamServiceCategory>();

            // Has no configuration despite the split layout; names must match BaseListDto
            // directly.
            CreateMap<TbTeamServiceCategory, BaseListDto>()

            ;

            CreateMap<TbTeamServiceCategory, TeamServiceCategoryDto>();

            CreateMap<TeamDayOffEditDto, TeamDayOff>();
            CreateMap<TeamDayOff, TeamDayOffDto>();


            CreateMap<TeamWorkTimeEditDto, TbTeamWorkTime>();
            CreateMap<TbTeamWorkTime, BaseListDto>();

            CreateMap<TbTeamWorkTime, TeamWorkTimeDto>();

            // TeamWorkTimes is built from each linked work time's WorkTime value via ToString.
            // TeamDayOff becomes week-day names, so TeamDto carries display strings rather than
            // ids.
            CreateMap<TbTeam, TeamDto>()
                .ForMember(dest => dest.CityName, opt => opt.MapFrom(src => src.CityCodeNavigation.CityName))
                .ForMember(dest => dest.TeamWorkTimes,
                    opt => opt.MapFrom(src => src.TbTeamWorkTimes.Select(a => a.WorkTimeCodeNavigation.WorkTime.ToString())))
                .ForMember(dest => dest.TeamDayOff,
                    opt => opt.MapFrom(src => src.TeamDayOff.Select(a => a.WeekDay.ToString())));
            CreateMap<TbTeam, BaseListDto>();
            // The entity's collections carry a Tb prefix that the edit DTO lacks, so they are
            // wired by hand. Their items are then converted by the TeamServiceCategoryEditDto and
            // TeamWorkTimeEditDto maps above.
            CreateMap<TeamEditDto, TbTeam>()
                    .ForMember(dest => dest.TbTeamServiceCategories, opt => opt.MapFrom(src => src.TeamServiceCategories))
                    .ForMember(dest => dest.TbTeamWorkTimes, opt => opt.MapFrom(src => src.TeamWorkTimes));
            // ReverseMap lets ServiceUnit and ServiceUnitDto convert in either direction from one
            // declaration.
            CreateMap<ServiceUnit, ServiceUnitDto>().ReverseMap();
            // Platforms are reduced to their Platform values. Each image becomes a
            // ServiceImagePath whose Path holds the stored ImageUrl, keeping its Id so the client
            // can refer back to it.
            CreateMap<TbService, ServiceDto>()
                .ForMember(dest => dest.ServicePlatForms, opt => opt.MapFrom(src => src.ServicePlatForms.Select(a => a.Platform)))
                .ForMember(dest => dest.Images, opt => opt.MapFrom(src => src.ServiceImages.Select(img => new ServiceImagePath { Id = img.Id, Path = img.ImageUrl }).ToList()));
            // The list view shows publish state and platforms as enum names rather than raw
            // values.
            CreateMap<TbService, ServiceListDto>()
                .ForMember(dest => dest.ServicePublishName, opt => opt.MapFrom(src => src.ServicePublish.ToString()))
                .ForMember(dest => dest.ServicePlatFormsName,
                    opt => opt.MapFrom(src => src.ServicePlatForms.Select(a => a.Platform.ToString())))
                ;
            CreateMap<TbService, BaseListDto>();
            CreateMap<ServiceEditDto, TbService>();
            CreateMap<TbServiceType, ServiceTypeDto>();
            CreateMap<TbServiceType, BaseListDto>();
            CreateMap<ServiceTypeEditDto, TbServiceType>().ReverseMap();
            // Type is sent as its enum name, while the edit map below copies it by matching name.
            CreateMap<WhatsAppTemplate, WhatsAppTemplateDto>()
             .ForMember(dest => dest.Type, opt => opt.MapFrom(src => src.Type.ToString()))
                ;
            CreateMap<WhatsAppTemplateEditDto, WhatsAppTemplate>().ReverseMap();
               
            CreateMap<OutSystem, OutSystemGetDto>();
            CreateMap<OutSystemEditDto, OutSystem>().ReverseMap();
            CreateMap<EmployeeHolidayEditDto, EmployeeHoliday>().ReverseMap();
            // The holiday's employee is flattened to EmployeeName for display.
            CreateMap<EmployeeHoliday, EmployeeHolidayGetDto>()
             .ForMember(dest => dest.EmployeeName, opt => opt.MapFrom(src => src.Employee.EmployeeName))
                ;
            CreateMap<EmployeeChangeShiftEditDto, EmployeeChangeShift>().ReverseMap();
            // Mirrors the holiday map: the shift change shows its employee's name.
            CreateMap<EmployeeChangeShift, EmployeeChangeShiftGetDto>()
             .ForMember(dest => dest.EmployeeName, opt => opt.MapFrom(src => src.Employee.EmployeeName))
                ;
            CreateMap<Cyvato.Soldaro.Application.Dtos.Lookup.ServiceTypeEditDto, Cyvato.Soldaro.Core.Entities.Lookup.TbServiceType>();

            // The job type, module type and event schedule enums become names, and the shift
            // becomes its Name.
            CreateMap<JobSchedule, GetJobScheduleDto>()
                .ForMember(dest => dest.JobTypeName, opt => opt.MapFrom(src => src.JobType.ToString()))
                .ForMember(dest => dest.ModuleTypeName, opt => opt.MapFrom(src => src.ModuleType.ToString()))
                .ForMember(dest => dest.EventScheduleName, opt => opt.MapFrom(src => src.EventSchedule.ToString()))
                .ForMember(dest => dest.ShiftName, opt => opt.MapFrom(src => src.Shift.Name));

            CreateMap<AddJobScheduleDto, JobSchedule>().ReverseMap();

            #region agent

            // Summary rows for a client statement take the agent's city name from
            // CityCodeNavigation.
            CreateMap<TbAgent, ClientStatementSummaryDto>()
                .ForMember(dest => dest.CityName, opt => opt.MapFrom(src => src.CityCodeNavigation.CityName));
            CreateMap<ClientContact, ClientContactDto>().ReverseMap();
            CreateMap<TbAgentAddStatus, AgentStatusDto>();
            CreateMap<TbAgentAddStatus, BaseListDto>();
            CreateMap<AgentStatusEditDto, TbAgentAddStatus>().ReverseMap();

            CreateMap<TbAgent, AgentByIdDto>();
            CreateMap<AgentSalesEditDto, TbAgent>();
            // SalesPersonName has an explicit null check, so an agent without a sales person gets
            // an empty string. Group, city, status and channel names come from their navigation
            // records, and ClientType becomes its enum name.
            CreateMap<TbAgent, AgentDto>()
             .ForMember(dest => dest.ClientGroupName, opt => opt.MapFrom(src => src.ClientGroup.NameAr))
             .ForMember(dest => dest.SalesPersonName, opt => opt.MapFrom(src => src.SalesPerson != null ? src.SalesPerson.EmployeeName : ""))
             .ForMember(dest => dest.CityName, opt => opt.MapFrom(src => src.CityCodeNavigation.CityName))
             .ForMember(dest => dest.AgentAddStatusName, opt => opt.MapFrom(src => src.AgentAddStatusCodeNavigation.AgentAddStatusName))
             .ForMember(dest => dest.clientTypeName, opt => opt.MapFrom(src => src.ClientType.ToString()))
             .ForMember(dest => dest.ChannelName, opt => opt.MapFrom(src => src.ChannelCodeNavigation.ChannelName));
            // Both the by-id and profile shapes add only the status name; everything else is
            // copied by matching names.
            CreateMap<TbAgent, AgentGetIdDto>()
              .ForMember(dest => dest.AgentAddStatusName, opt => opt.MapFrom(src => src.AgentAddStatusCodeNavigation.AgentAddStatusName));
            CreateMap<TbAgent, AgentProfileDto>().ForMember(dest => dest.AgentAddStatusName, opt => opt.MapFrom(src => src.AgentAddStatusCodeNavigation.AgentAddStatusName));
            // An agent's orders show city and channel as names, while invoices, reviews and
            // payments below are copied as they are.
            CreateMap<TbOrder, AgentOrderDto>()
                .ForMember(dest => dest.CityName, opt => opt.MapFrom(src => src.CityCodeNavigation.CityName))
                .ForMember(dest => dest.ChannelName, opt => opt.MapFrom(src => src.ChannelCodeNavigation.ChannelName));
            CreateMap<TbInvoice, AgentInvoiceDto>();
            CreateMap<TbOrderReview, AgentOrderReviewDto>();
            CreateMap<TbOrderPayment, AgentOrderPaymentDto>();
            CreateMap<TbAgent, BaseListDto>();
            // ReverseMap also allows a TbAgent to fill an AgentEditDto, for example to prefill an
            // edit form.
            CreateMap<AgentEditDto, TbAgent>().ReverseMap();
            
            #endregion
           
            
            #region AgentLocation

            CreateMap<TbAgentLocation, AgentLocationDto>();
            // One declaration covers both reading a location into the edit shape and writing it
            // back.
            CreateMap<TbAgentLocation, LocationEditDto>().ReverseMap();

            #endregion
            
            #region Banner
            // Banners follow the plain pattern: a detail DTO out and an edit DTO in, with no list
            // map.
            CreateMap<TbBanner, BannerDto>();
            CreateMap<BannerEditDto, TbBanner>();
            #endregion
        }
    }
}
