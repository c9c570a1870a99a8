/*
 * Builds on the generic lookup contract for TbService and adds image and unit deletion, lookups,
 * store-category browsing, client-group pricing and a sync call.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

public interface IServiceBL : ILookUpBusinessCommon<TbService,
                                                    ServiceDto,
                                                    ServiceEditDto,
                                                    ServiceParam>
{
    /// <summary>
    /// Returns a plain bool rather than a GeneralResponse and takes several image paths at once.
    /// </summary>
    Task<bool> DeleteImageAndRecordAsync(List<string> imagePaths);
    Task<GeneralResponse> DeleteImage(int Id);
    
    Task<GeneralResponse> DeleteUnit(int Id);

    Task<GeneralResponse> GetServiceLookup();
    Task<GeneralResponse> GetItemDropDown();
    Task<GeneralResponse> GetServicesByCategoryStore(ServiceParamDto param);
    /// <summary>
    /// Requires both a client group id and a price id.
    /// </summary>
    Task<GeneralResponse> GetServiceList(int clientGroupId, int priceId);
    /// <summary>
    /// The sync request is described entirely by SyncDto.
    /// </summary>
    Task<GeneralResponse> SyncOdoo(SyncDto dto);
}
