/*
 * Same generic business contract as the account version, but the entity must implement
 * IBaseEntityBranch. It offers paged, list, dropdown and by-ID reads, register and edit, and hard
 * or soft single and range deletes, all returning response wrappers.
 */
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.MultiVendor;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Core.Common.Interface;

public interface IEntitiesBranchBusinessCommon<T, TDtoGet, TEdit, TPagination>
        where T : IBaseEntityBranch where TDtoGet : class
        where TEdit : IBaseIdNullable where TPagination : IPaginationParam
{
    Task<GeneralResponsePagination> Get(TPagination paginationParam);

    Task<GeneralResponse> GetDropDown();

    Task<GeneralResponse> GetAllList();

    Task<GeneralResponse> GetByIdAsync(int id);

    GeneralResponse RegisterNoAsync(TEdit TRegister);

    Task<GeneralResponse> RegisterAndUpdateAsync(TEdit TRegister);

    Task<GeneralResponse> Register(TEdit TRegister);

    Task<GeneralResponse> Edit(TEdit entityEdit);

    Task<GeneralResponse> DeleteById(int id);
    Task<GeneralResponse> DeleteSoftById(int id);

    Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects);

    Task<GeneralResponse> DeleteRange(int[] arrayObjects);

    /// <summary>
    /// The query is passed by ref so the implementation can swap in a filtered, sorted or scoped
    /// query that the caller then runs.
    /// </summary>
    void Filter(ref IQueryable<T> entities, TPagination paginationParam);

    void Sort(ref IQueryable<T> entities, TPagination paginationParam);

    void LogAccount(ref IQueryable<T> entities);
}
