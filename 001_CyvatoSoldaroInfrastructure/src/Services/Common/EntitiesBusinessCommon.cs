/*
 * Provides generic create, read, update and delete operations for entities derived from
 * BaseEntity, working through a repository and wrapping every result in the general response
 * message service. Listing reads start from the repository query with soft-deleted rows excluded,
 * pass through the overridable Filter and Sort hooks, and are projected by AutoMapper into DTO
 * types before they run. Writes map the edit DTO onto an entity, stamp audit fields (IP address,
 * time, user id) through LogRowRegister or LogRowEdit, and then add or update and save. Deletion
 * comes in a flag-based soft form and a repository delete form, each for one id or an id array.
 * Subclasses customise behaviour by overriding the virtual members, notably Filter, which does
 * nothing here.
 */
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Core.Common.Dto;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Infrastructure.Services.Common;

/// <summary>
/// T is the stored entity, TDtoGet the shape returned by listings, TEdit the shape used for single
/// fetch, register and edit, and TPagination carries paging, filter and sort values.
/// </summary>
public class EntitiesBusinessCommon<T, TDtoGet, TEdit, TPagination> : IEntitiesBusinessCommon<T, TDtoGet, TEdit, TPagination> where T : BaseEntity
                                                             where
                   TDtoGet : class
                                                             where TEdit : IBaseIdNullable
                                                             where
                   TPagination : IPaginationParam

{
    /// <summary>
    /// Source of every query; SaveAll and SaveAllAsync on it commit the pending adds, updates and
    /// deletes.
    /// </summary>
    protected readonly IRepositoryApp<T> _repo;

    protected readonly IMapper _mapper;

    /// <summary>
    /// Supplies the IP address and user id that LogRowRegister and LogRowEdit stamp onto rows.
    /// </summary>
    protected readonly Cyvato.Soldaro.Core.Common.Interface.ICurrentUser _iCurrentUser;

    protected readonly Cyvato.Soldaro.Core.Common.Interface.ILogCustom _logger;

    protected readonly IStringLocalizerCustom _localizer;

    protected readonly IGeneralResponseMessageService _iGeneralResponseMessageService;

    /// <summary>
    /// Supplies the timestamps written by LogRowRegister and LogRowEdit.
    /// </summary>
    protected readonly IClockService _iClockService;
    

    public EntitiesBusinessCommon(IRepositoryApp<T> Repo, IMapper mapper, ICurrentUser accssor,
                                           ILogCustom logger, IStringLocalizerCustom localizer,
                                           IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
    {
        _repo = Repo;
        _mapper = mapper;
        _iCurrentUser = accssor;
        _logger = logger;
        _localizer = localizer;
        _iGeneralResponseMessageService = iRepositoryMessage;
        _iClockService = iClockService;
    }



    public virtual async Task<GeneralResponsePagination> Get(TPagination paginationParam)
    {
        var query = _repo.GetAll(x => !x.IsDeleted);
        
        // Filter is called here even when FilterType or FilterValue is empty, so overrides must
        // handle that case themselves.
        Filter(ref query, paginationParam);
        Sort(ref query, paginationParam);

        // ProjectTo puts the mapping into the query so only DTO columns are selected, and
        // PagedList applies page number and size.
        var ListEntities = await PagedList<TDtoGet>.CreateAsync(_mapper.ProjectTo<TDtoGet>(query), paginationParam.PageNumber, paginationParam.PageSize);

        return _iGeneralResponseMessageService.SuccessMessagePagination(ListEntities,ListEntities.TotalItems, "DataFound");
    }




    /// <summary>
    /// Obtener todos los registros
    /// </summary>
    /// <param name="paginationParam"></param>
    /// <returns></returns>
    public virtual async Task<GeneralResponse> GetAll(TPagination paginationParam)
    {
        var QueryObject = _repo.GetAll(x => !x.IsDeleted);

        // Unlike Get, Filter runs only when both FilterType and FilterValue are non-empty.
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.FilterValue))
        {
            Filter(ref QueryObject, paginationParam);
        }

        // Sort is not applied and nothing is paged: every matching row comes back, oldest
        // CreationTime first.
        var query = from x in QueryObject

                    orderby x.CreationTime
                    select x;

        var ListEntities = await _mapper.ProjectTo<TDtoGet>(query).ToListAsync();

        return _iGeneralResponseMessageService.SuccessMessage(ListEntities, "");
    }
    /// <summary>
    /// Obtiene un dropdon
    /// </summary>
    /// <returns></returns>
    public virtual async Task<GeneralResponse> GetDropDown()
    {
        // AsNoTracking because the rows are only read; the result keeps database order.
        var query = _repo.GetAll(x => !x.IsDeleted).AsNoTracking();
        List<BaseListDto> ListEntities = await _mapper.ProjectTo<BaseListDto>(query).ToListAsync();

        return _iGeneralResponseMessageService.SuccessMessage(ListEntities);
    }
    /// <summary>
    /// Obtiene todos los registros
    /// </summary>
    /// <returns></returns>
    public virtual async Task<GeneralResponse> GetAllList()
    {
        var query = _repo.GetAll(x => !x.IsDeleted).AsNoTracking();
        List<BaseListDto> ListEntities = await _mapper.ProjectTo<BaseListDto>(query).ToListAsync();

        return _iGeneralResponseMessageService.SuccessMessage(ListEntities,"");
    }
    /// <summary>
    /// Obtiene un registro por id en Dto
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public virtual async Task<GeneralResponse> GetByIdAsync(int id)
    {
        // Projects into the edit DTO shape, the same type that Register and Edit accept.
        var query = _repo.GetAll(x => x.Id == id).AsNoTracking();

        var ListEntities = await _mapper.ProjectTo<TEdit>(query).FirstOrDefaultAsync();

        if (ListEntities == null)
        {
            // No match gives a localised "notfound" error with status 400 rather than an empty
            // success.
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null);
        }

        return _iGeneralResponseMessageService.SuccessMessage(ListEntities);
    }

    /// <summary>
    /// Registrar
    /// </summary>
    /// <param name="TRegister"></param>
    /// <returns></returns>
    public virtual async Task<GeneralResponse> Register(TEdit TRegister)
    {
        try
        {
            var _object = _mapper.Map<T>(TRegister);
            // Overwrites any audit values the mapper copied from the DTO.
            LogRowRegister(ref _object);
            _repo.Add(_object);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        catch (Exception ex)
        {
            // Any exception from mapping or saving becomes a 400 error carrying the exception
            // message instead of propagating.
            return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400, null);
        }
    }

    /// <summary>
    /// Registrar
    /// </summary>
    /// <param name="TRegister"></param>
    /// <returns></returns>
    public virtual GeneralResponse RegisterNoAsync(TEdit TRegister)
    {
   
        // There is no try/catch here, so failures from mapping or SaveAll reach the caller.
        var _object = _mapper.Map<T>(TRegister);
        LogRowRegister(ref _object);
        _repo.Add(_object);
        _repo.SaveAll();
        return _iGeneralResponseMessageService.SuccessMessage();
    }


    /// <summary>
    /// Registrar para lookup
    /// </summary>
    /// <param name="TRegister"></param>
    /// <returns></returns>
    public virtual GeneralResponse RegisterLookupNoAsync(TEdit TRegister)
    {
        var _object = _mapper.Map<T>(TRegister);

        // Picks the first public property whose name ends in "Code" and whose type is int;
        // entities without one keep their mapped values.
        var codeProp = typeof(T).GetProperties().FirstOrDefault(p => p.Name.EndsWith("Code") && p.PropertyType == typeof(int));

        if (codeProp != null)
        {
            // The code is computed before Add, so the new row is not yet counted.
            int nextCode = GetNextCode();
            codeProp.SetValue(_object, nextCode);
        }

        LogRowRegister(ref _object);
        _repo.Add(_object);
        _repo.SaveAll();
        return _iGeneralResponseMessageService.SuccessMessage();
    }

    
    
    
    public virtual async Task<GeneralResponse> RegisterAndUpdateAsync(TEdit entity)
    {
        // An Id of null or 0 means a new row; for example Id 7 goes to Edit(7, entity).
        if (entity.Id == 0 || entity.Id == null)
            return await Register(entity);
        else
            return await Edit(entity.Id.Value, entity);

    }

    /// <summary>
    /// Editar
    /// </summary>
    /// <param name="id"></param>
    /// <param name="entityEdit"></param>
    /// <returns></returns>
    public virtual async Task<GeneralResponse> Edit(int id, TEdit entityEdit)
    {
        var _object = await _repo.GetByIdAsync(id);

        if (_object == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null);
        }

        // Map(source, destination) copies DTO values onto the loaded instance rather than creating
        // a new one, so creation stamps stay as stored.
        var entityToEdit = _mapper.Map(entityEdit, _object);

        LogRowEdit(ref entityToEdit);

        _repo.Update(entityToEdit);

        await _repo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage();
    }


    /// <summary>
    /// Elimina registro por id
    /// </summary>
    public virtual async Task<GeneralResponse> DeleteById(int id)
    {
        var entityById = await _repo.GetByIdAsync(id);
        if (entityById == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null);
        }

        // The row is handed to the repository's Delete instead of being flagged as in
        // DeleteSoftById.
        _repo.Delete(entityById);
        await _repo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage();
    }


    /// <summary>
    /// Eliminación lógica multiple, elimina los registros sin eliminarlos fisicamente colocando IsDeleted en true
    /// </summary>
    /// <param name="arrayObjects"></param>
    /// <returns></returns>
    public virtual async Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects)
    {
        var _object = new List<T>();

        // Ids are looked up one at a time; ids with no row are skipped silently, so the response
        // is success even when none matched.
        foreach (var item in arrayObjects)
        {
            T? entityById = await _repo.GetByIdAsync(item);

            if (entityById is not null)
            {
                entityById.IsDeleted = true;
                LogRowEdit(ref entityById);
                _object.Add(entityById);
            }
        }
        // Saving happens only when at least one row was found; an empty array returns success
        // without touching the database.
        if (_object.Any())
        {

            _repo.UpdateRange(_object);
            await _repo.SaveAllAsync();
        }

        return _iGeneralResponseMessageService.SuccessMessage();
    }
    /// <summary>
    /// Same lookup as DeleteRangeSoft, but found rows go to the repository's DeleteRange instead of
    /// being flagged.
    /// </summary>
    public virtual async Task<GeneralResponse> DeleteRange(int[] arrayObjects)
    {
        var _object = new List<T>();

        foreach (var item in arrayObjects)
        {
            T? entityById = await _repo.GetByIdAsync(item);

            if (entityById is not null)
            {
              
                _object.Add(entityById);
            }
        }
        if (_object.Any())
        {
            _repo.DeleteRange(_object);
            await _repo.SaveAllAsync();
        }

        return _iGeneralResponseMessageService.SuccessMessage();
    }

    /// <summary>
    /// Elimina registro cambiando a isdeleted = 1
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public virtual async Task<GeneralResponse> DeleteSoftById(int id)
    {
        var entityById = await _repo.GetByIdAsync(id);
        if (entityById == null)

            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400, null);



        // Sets the flag and the modification stamps before Update and save.
        entityById.IsDeleted = true;
        LogRowEdit(ref entityById);
        _repo.Update(entityById);
        await _repo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage();
    }
    private int GetNextCode()
    {
        // The next code is the count of all rows, including those marked deleted, plus one. For
        // example, 4 rows give code 5.
        return _repo.GetAll().Count() + 1;
    }
    /// <summary>
    /// Hook for subclasses; the base leaves the query unchanged, and overrides replace it through
    /// the ref parameter.
    /// </summary>
    public virtual void Filter(ref IQueryable<T> entities, TPagination paginationParam)
    {

   
    }

    public virtual void Sort(ref IQueryable<T> entities, TPagination paginationParam)
    {
        // Both FilterType and SortType must be set; FilterType names the member of T to order by.
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
        {
            var parameter = Expression.Parameter(typeof(T), "x"); // x => x.PropertyName
            // Expression.PropertyOrField throws ArgumentException if T has no member with that
            // name.
            var property = Expression.PropertyOrField(parameter, paginationParam.FilterType); // x.Code o lo que sea dinámico
            var lambda = Expression.Lambda(property, parameter);

            // Only the exact value "asc" sorts ascending; any other non-empty value, such as
            // "desc" or "ASC", sorts descending.
            string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";

            // Queryable.OrderBy and OrderByDescending each have two overloads; the two-parameter
            // one takes no IComparer, and it is closed over T and the member type, e.g. an int
            // member gives OrderBy<T, int>.
            var method = typeof(Queryable).GetMethods()
                .Where(m => m.Name == methodOrder)
                .Single(m => m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(T), property.Type);

            // The method is static, so the target is null; the ordered query replaces the caller's
            // query through ref.
            entities = (IQueryable<T>)method.Invoke(null, new object[] { entities, lambda });
        }
    }


    /// <summary>
    /// Registra el registro en el campo
    /// </summary>
    /// <returns></returns>
    protected void LogRowRegister(ref T entity)
    {
        // Chained assignments give a new row identical creation and last-edit IP, time and user.
        entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = entity.CreationTime =  _iClockService.Now;
        entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
    }

    protected void LogRowEdit(ref T entity)
    {
        // Only the last-edit stamps change; creation values are left untouched.
        entity.IPDeviceLastEdit =  _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = _iClockService.Now;
        entity.LastModifierId =  _iCurrentUser.Id;
    }
}
