/*
 * Generic business contract for account-scoped entities: paged, list, dropdown and by-ID reads,
 * register and edit, and hard or soft deletes, each returning a response wrapper. The constraints
 * tie the entity to IBaseEntityAccount, the edit model to a nullable Id and the paging model to
 * IPaginationParam.
 */
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.MultiVendor;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Core.Common.Interface;

public interface IEntitiesAccountBusinessCommon<T, TDtoGet, TEdit, TPagination>
        where T : IBaseEntityAccount where TDtoGet : class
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
    /// Filter, Sort and LogAccount take the query by ref, so each can replace the caller's query
    /// with a narrowed or reordered one.
    /// </summary>
    void Filter(ref IQueryable<T> entities, TPagination paginationParam);

    void Sort(ref IQueryable<T> entities, TPagination paginationParam);

    void LogAccount(ref IQueryable<T> entities);
}
