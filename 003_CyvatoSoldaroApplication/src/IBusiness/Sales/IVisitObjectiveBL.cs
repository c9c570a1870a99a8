/*
 * Extends the common entity contract for VisitObjective with VisitObjectiveList, one extra listing
 * call beside the inherited operations.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    public interface IVisitObjectiveBL:IEntitiesBusinessCommon<VisitObjective,VisitObjectiveDto,EditVisitObjectiveDto, VisitObjectiveParam>
    {
        Task<GeneralResponse> VisitObjectiveList();

    }
}
