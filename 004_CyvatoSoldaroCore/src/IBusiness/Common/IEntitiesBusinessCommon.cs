/*
 * Generic contract for a business class over entity T. It covers paged and unpaged reads, a
 * dropdown list, create, edit, and single and bulk deletes. Filter and Sort hooks shape the query.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Core.IBusiness.Common;

/// <summary>
/// Generic CRUD contract for the audited entities derived from BaseEntity.
/// </summary>
public interface IEntitiesBusinessCommon<T, TDtoGet, TEdit, TPagination>
        where T : class where TDtoGet : class
        where TEdit : IBaseIdNullable where TPagination : IPaginationParam
{
    Task<GeneralResponsePagination> Get(TPagination paginationParam);

    Task<GeneralResponse> GetAll(TPagination paginationParam);

    Task<GeneralResponse> GetDropDown();

    Task<GeneralResponse> GetAllList();

    Task<GeneralResponse> GetByIdAsync(int id);

    Task<GeneralResponse> Register(TEdit TRegister);

    /// <summary>
    /// Synchronous counterparts of Register.
    /// </summary>
    GeneralResponse RegisterNoAsync(TEdit TRegister);

    GeneralResponse RegisterLookupNoAsync(TEdit TRegister);

    Task<GeneralResponse> RegisterAndUpdateAsync(TEdit TRegister);

    Task<GeneralResponse> Edit(int id, TEdit entityEdit);

    Task<GeneralResponse> DeleteById(int id);

    Task<GeneralResponse> DeleteSoftById(int id);

    Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects);

    Task<GeneralResponse> DeleteRange(int[] arrayObjects);

    /// <summary>
    /// The query is passed by ref so an implementation can swap in a narrowed query. MailBusiness's
    /// override does this to keep only the caller's own mail.
    /// </summary>
    void Filter(ref IQueryable<T> entities, TPagination paginationParam);

    /// <summary>
    /// Takes the query by ref, as Filter does, so an ordered query can replace the one passed in.
    /// </summary>
    void Sort(ref IQueryable<T> entities, TPagination paginationParam);
}
