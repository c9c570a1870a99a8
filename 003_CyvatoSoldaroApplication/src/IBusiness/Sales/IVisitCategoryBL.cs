/*
 * Extends the common entity contract for VisitCategory with a bulk Register over a list of edit
 * DTOs, a lookup by int id through GetBySevice, and a service category listing.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales.Visit;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IVisitCategoryBL : IEntitiesBusinessCommon<VisitCategory, VisitCategoryDto, EditVisitCategoryDto, VisitCategoryParam>
    {
        Task<GeneralResponse> Register(List<EditVisitCategoryDto> TRegister);
        Task<GeneralResponse> GetBySevice(int id);
        Task<GeneralResponse> GetSeviceCategory();

    }
}
