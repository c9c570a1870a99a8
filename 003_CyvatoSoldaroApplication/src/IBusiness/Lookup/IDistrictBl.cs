/*
 * Builds on the generic lookup contract for TbDistrict, filtered by DistrictParam, and adds
 * retrieval of districts for one city.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

public interface IDistrictBL : ILookUpBusinessCommon<TbDistrict,
                                                     DistrictDto,
                                                     DistrictEditDto,
                                                     DistrictParam>
{

    /// <summary>
    /// Takes the city id whose districts are wanted.
    /// </summary>
    Task<GeneralResponse> GtByCityId(int id);
}
