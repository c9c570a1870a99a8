/*
 * Extends the common entity contract for VisitType with one extra listing call, VisitTypeList.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IVisitTypeBL : IEntitiesBusinessCommon<VisitType, VisitTypeDto, EditVisitTypeDto, VisitTypeParam>
    {
        Task<GeneralResponse> VisitTypeList();
    }
}
