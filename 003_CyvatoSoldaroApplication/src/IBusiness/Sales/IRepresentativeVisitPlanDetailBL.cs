/*
 * Extends the common entity contract for visit plan detail records with queries: a
 * representative's visits, a dashboard, upcoming visits, and per-visit view, summary, action,
 * report and path. It also adds operations that change a visit: status update, cancel,
 * ReschadualVisit, type setting, comments, files and image deletion.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IRepresentativeVisitPlanDetailBL : IEntitiesBusinessCommon< RepresentativeVisitPlanDetail,
        RepresentativeVisitPlanDetailDto, EditRepresentativeVisitPlanDetailDto, RepresentativeVisitPlanDetailParam>
    {
        Task<GeneralResponse> GetSalesRepVisitsDetails(VisitDetailsFilterParam filter);
        Task<GeneralResponse> GetSalesRepDashboardData();
        /// <summary>
        /// There are two paged listings: this one uses UpcomingVisitsParam, while
        /// GetVisitDetailsAsync reuses the entity param type.
        /// </summary>
        Task<GeneralResponsePagination> GetUpcomingVisits(UpcomingVisitsParam paginationParam);
        Task<GeneralResponse> GetVisitView(int id);
        Task<GeneralResponse> GetVisitSummary(int id);
        Task<GeneralResponse> GetVisitAction(int id);
        Task<GeneralResponse> VisitReport(int id);
        Task<GeneralResponsePagination> GetVisitDetailsAsync(RepresentativeVisitPlanDetailParam param);
        Task<GeneralResponse> UpdateVisitStatus(UpdateVisitStatusDto dto);
        Task<GeneralResponse> CancelVisit(CancelVisitDto dto);
        Task<GeneralResponse> ReschadualVisit(ReSchadualVisitDto dto);
        /// <summary>
        /// Comments are added and edited through separate DTOs and deleted by a single int id.
        /// </summary>
        Task<GeneralResponse> AddComment(AddVisitCommentDto commentDto);
        Task<GeneralResponse> UpdateComment(EditVisitCommentDto commentDto);
        Task<GeneralResponse> DeleteCommentById(int id);
        Task<GeneralResponse> GetVisitCount();
        Task<GeneralResponse> SetVisitType(int id, TypeStatusVisit type);
        Task<GeneralResponse> AddVisitFile(AddVisitFileDto dto);
        Task<GeneralResponse> GetVisitPath(int visitId);
        Task<GeneralResponse> DeleteImaegById(int id);
    }
}
