/*
 * Leads contract over the shared entity operations filtered by LeadParam, adding one synchronous
 * lookup query.
 */
using Cyvato.Soldaro.Application.Dtos.CRM;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.CRM.Review
{
    public interface ILeadsBL : IEntitiesBusinessCommon<Leads, LeadsGetDto, LeadsEditDto, LeadParam>
    {
        GeneralResponse LeadsLookUp();
    }
}
