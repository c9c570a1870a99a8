/*
 * Declares the agent-status contract on its own rather than through a shared generic base, so
 * paging, lookup by id, registration, editing, deletion and a drop-down list are each declared
 * here.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;

namespace Cyvato.Soldaro.Application.IBusiness.Hr;

public interface IAgentStatusBL
{
    Task<GeneralResponsePagination> Get(PaginationParam paginationParam);
    Task<GeneralResponse> GetByIdAsync(int id);
    /// <summary>
    /// The one synchronous member here: it returns GeneralResponse directly instead of a Task.
    /// </summary>
    GeneralResponse RegisterLookupNoAsync(AgentStatusEditDto TRegister);
    Task<GeneralResponse> Edit(int id, AgentStatusEditDto entityEdit);
    Task<GeneralResponse> DeleteById(int id);
    Task<GeneralResponse> GetDropDown();
}
