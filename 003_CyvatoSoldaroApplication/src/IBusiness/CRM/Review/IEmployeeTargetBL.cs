/*
 * Employee target contract whose get and edit DTO slots both use EmployeeTargetEditDto; adds a
 * visit target query keyed by an int month.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface IEmployeeTargetBL : IEntitiesBusinessCommon<EmployeeTarget, EmployeeTargetEditDto, EmployeeTargetEditDto, EmployeeTargetParam>
    {
        Task<GeneralResponse> GetOrderVisitTarget(int month);
    }
}
