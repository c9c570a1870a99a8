/*
 * Extends the shared generic entity contract for TaxesID with its DTO, edit DTO and parameter
 * types, and adds one async listing.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Hr;

public interface ITaxesIDBL : IEntitiesBusinessCommon<TaxesID, TaxesIDDto, EditTaxesIDDto, TaxesIDParam>
{
   Task<GeneralResponse> TaxesIDs();
}
