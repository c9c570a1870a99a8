/*
 * Generic contract for lookup business services: register, paged and drop-down reads, fetch by id,
 * edit, and single, soft or batch-soft deletion, all answered through GeneralResponse. Filter and
 * Sort narrow and order an IQueryable of T using the pagination parameters.
 */
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Response;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Core.Common.Interface;

public interface ILookUpBusinessCommon<T, TDtoGet, TEdit, TPagination> where T : class where TDtoGet : class where TEdit : class where TPagination : IPaginationParam
{
    GeneralResponse RegisterLookupNoAsync(TEdit TRegister);
    Task<GeneralResponse> RegisterLookupAsync(TEdit TRegister);

    GeneralResponse RegisterWithOutSetNextCodeNoAsync(TEdit TRegister);

    Task<GeneralResponsePagination> Get(TPagination paginationParam);

    Task<GeneralResponse> GetDropDown();

    Task<GeneralResponse> GetByIdAsync(int id);

    Task<GeneralResponse> Edit(int id, TEdit entityEdit);

    Task<GeneralResponse> DeleteById(int id);

    Task<GeneralResponse> DeleteSoftById(int id);

    Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects);

    /// <summary>
    /// The query is passed by ref, so an implementation replaces the caller's query variable rather
    /// than returning a new one.
    /// </summary>
    void Filter(ref IQueryable<T> entities, TPagination paginationParam);

    void Sort(ref IQueryable<T> entities, TPagination paginationParam);
}
