/*
 * Builds on the generic lookup contract for TbTeam with plain paging and declares synchronous get,
 * drop-down, delete, edit and paging members, plus an async lookup.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

public interface ITeamBL : ILookUpBusinessCommon<TbTeam,
                                                   TeamDto,
                                                   TeamEditDto,
                                                   PaginationParam>
{
    /// <summary>
    /// These members return responses directly, without Tasks.
    /// </summary>
    GeneralResponse GetById(int id);
    GeneralResponse GetDropDown();
    GeneralResponse GetAllDropDown();
    GeneralResponse DeleteById(int id);
    GeneralResponse Edit(int id, TeamEditDto entityEdit);
    GeneralResponsePagination Get(PaginationParam paginationParam);
    /// <summary>
    /// The only async member.
    /// </summary>
    Task<GeneralResponse> TeamLookUp();

}
