/*
 * One paged lookup: PaginationParam in, GeneralResponsePagination out; no create or edit members.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Application.IBusiness.BasicData
{
    public interface ITbCityBL
    {
        Task<GeneralResponsePagination> Get(PaginationParam paginationParam);
    }
}
