/*
 * Extends the common entity contract for visit plan masters with listing, lookups, plan status
 * counts, approval, copying, status change and dashboard counts for one salesperson.
 * CalculateVisits is the only member that returns PagedVisitsResult instead of a response wrapper.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IRepresentativeVisitPlanMasterBL : IEntitiesBusinessCommon<RepresentativeVisitPlanMaster,RepresentativeVisitPlanMasterDto
        , EditRepresentativeVisitPlanMasterDto, RepresentativeVisitPlanMasterParam >
    {
        Task<GeneralResponse> RepresentativeVisitPlansList();
        Task<GeneralResponse> GetLookups();
        Task<GeneralResponse> GetPLanStatusCount();
        Task<GeneralResponse> ApprovePlan(int planId);
        Task<GeneralResponse> CopyPlan(CopyPlan CopyPlan);
        Task<GeneralResponse> GetVisitDashboardCountsAsync(int salesPersonId);
        Task<PagedVisitsResult> CalculateVisits(VisitCalcDto dto);
        Task<GeneralResponse> ChangeStatus(ChangeStatusVM CopyPlan);
    }
}
