using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.BasicData;

namespace Cyvato.Soldaro.Application.IBusiness.BasicData
{
    /// <summary>
    /// Banner contract on the lookup base members; each banner carries one image file.
    /// </summary>
    public interface IBannerBL : ILookUpBusinessCommon<TbBanner, BannerDto, BannerEditDto, PaginationParam>
    {
    }
}
