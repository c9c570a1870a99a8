/*
 * Extends the shared generic entity contract for ProductOffer and adds async lookups and retrieval
 * of active offers.
 */
using Cyvato.Soldaro.Application.Dtos.Marketing;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Marketing;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Marketing;

public interface IProductOfferBL : IEntitiesBusinessCommon<ProductOffer, ProductOfferDto, EditProductOfferDto, ProductOfferParam>
{
    Task<GeneralResponse> GetLookups();
    Task<GeneralResponse> GetActiveOffer();
}
