/*
 * Serves agent add status records (TbAgentAddStatus) through the AgentStatusRepo of the common
 * unit of work: lookup by code, edit, delete, create, a paged list and a code/name drop-down.
 * Every method that takes an id resolves it through GetEntityByCodeAsync, so ids here are
 * AgentAddStatusCode values, and a miss becomes a localized 400 error response. The paged list
 * runs Filter, then Sort, then projects to AgentStatusDto and pages, all on one IQueryable so the
 * database does the work. Replies are built by the general response message service with localized
 * texts.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Application.Common.Pagination;
using Application.IBusiness.Common;
using Core.Common.Dto;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Hr;

public class AgentStatusBL : IAgentStatusBL
{
    private readonly ICommonUOW _iCommonUOW;
    private readonly IMapper _mapper;
    private readonly IStringLocalizerCustom _localizer;
    private readonly IGeneralResponseMessageService _iGeneralResponseMessageService;
    public AgentStatusBL(ICommonUOW ICommonUOW, IMapper mapper, IStringLocalizerCustom localizer
        , IGeneralResponseMessageService responseMessageService)
    {
        _iCommonUOW = ICommonUOW;
        _mapper = mapper;
        _localizer = localizer;
        _iGeneralResponseMessageService = responseMessageService;
    }

    public async Task<GeneralResponse> DeleteById(int id)
    {
        var entity = await GetEntityByCodeAsync(id);
        if (entity == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        // Delete only stages the removal and SaveAllAsync persists it, so these two calls must
        // stay in this order.
        _iCommonUOW.AgentStatusRepo.Delete(entity);
        await _iCommonUOW.AgentStatusRepo.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage(_localizer["successdelete"], "");
    }

    public async Task<GeneralResponse> Edit(int id, AgentStatusEditDto entityEdit)
    {
        var entity = await GetEntityByCodeAsync(id);
        if (entity == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }
        // Map(source, destination) copies the DTO onto the entity just loaded by code and returns
        // that same instance, so the update targets the existing row.
        var entityMapper = _mapper.Map(entityEdit, entity);
        _iCommonUOW.AgentStatusRepo.Update(entityMapper);
        await _iCommonUOW.AgentStatusRepo.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"], "");
    }

    public async Task<GeneralResponsePagination> Get(PaginationParam paginationParam)
    {
        var entities = _iCommonUOW.AgentStatusRepo.GetAll();
        // Filtering comes before paging so TotalItems counts only matching rows, and sorting is
        // applied to the already filtered query.
        Filter(ref entities, paginationParam);
        Sort(ref entities, paginationParam);
        // ProjectTo turns the query into a DTO projection, and CreateAsync fetches only the
        // requested page using PageNumber and PageSize from the request.
        var entitiesMapper = await PagedList<AgentStatusDto>.CreateAsync(_mapper.ProjectTo<AgentStatusDto>(entities), paginationParam.PageNumber, paginationParam.PageSize);
        return _iGeneralResponseMessageService.SuccessMessagePagination(entitiesMapper, entitiesMapper.TotalItems, "DataFound");

    }

    public virtual async Task<GeneralResponse> GetByIdAsync(int id)
    {

        var entity = await GetEntityByCodeAsync(id);
        if (entity == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        var entityMapper = _mapper.Map<AgentStatusDto>(entity);
        return _iGeneralResponseMessageService.SuccessMessage(entityMapper, "");
    }

    public async Task<GeneralResponse> GetDropDown()
    {
        var entities = await _iCommonUOW.AgentStatusRepo.GetAll().ToListAsync();
        // The key column is found by reflection as the first int property whose name ends with
        // "Code" (case-sensitive); if either lookup fails the call returns a 400 instead of a
        // list.
        var codeProperty = typeof(TbAgentAddStatus).GetProperties().FirstOrDefault(p => p.Name.EndsWith("Code") && p.PropertyType == typeof(int));
        var nameProperty = FindProperty();

        if (codeProperty == null || nameProperty == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["requiredPropertiesNotFound"], 400);
        }
        // Rows were fully loaded by the ToListAsync above, so this projection runs in memory; each
        // value is read by reflection and cast, so the name property must hold a string or the
        // cast throws.
        var dropDownDto = entities
            .Select(e => new BaseCodeListDto
            {
                Code = (int)codeProperty.GetValue(e),
                Name = (string)nameProperty.GetValue(e)
            })
            .ToList();

        return _iGeneralResponseMessageService.SuccessMessage(dropDownDto, "");

    }

    public GeneralResponse RegisterLookupNoAsync(AgentStatusEditDto TRegister)
    {
        // Maps the edit DTO to a new entity and saves synchronously with SaveAll, blocking the
        // caller until the insert finishes.
        var entityRegister = _mapper.Map<TbAgentAddStatus>(TRegister);
        _iCommonUOW.AgentStatusRepo.Add(entityRegister);
        _iCommonUOW.AgentStatusRepo.SaveAll();
        return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"], "");

    }

    private PropertyInfo? FindProperty()
    {
        var properties = typeof(TbAgentAddStatus).GetProperties();

        // Try to find a property that ends with "Name"
        var nameProperty = properties.FirstOrDefault(p => p.Name.EndsWith("Name", StringComparison.OrdinalIgnoreCase));
        if (nameProperty != null)
        {
            return nameProperty;
        }

        // If no "Name" property is found, fall back to a property named after the class without the "Tb" prefix
        var typeName = typeof(TbAgentAddStatus).Name.Replace("Tb", string.Empty);
        var typeBasedNameProperty = properties.FirstOrDefault(p => p.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase));
        if (typeBasedNameProperty != null)
        {
            return typeBasedNameProperty;
        }

        // If neither is found, return null
        return null;
    }

    /// <summary>
    /// Looks up by AgentAddStatusCode rather than a separate id column, and returns null when no
    /// row matches.
    /// </summary>
    public virtual async Task<TbAgentAddStatus?> GetEntityByCodeAsync(int code)
    {
        return await _iCommonUOW.AgentStatusRepo.GetFirstOrDefaultAsync(p => p.AgentAddStatusCode == code);
    }

    public virtual void Filter(ref IQueryable<TbAgentAddStatus> entities, PaginationParam paginationParam)
    {
        // The predicate starts as true, so with no FilterValue the Where keeps every row; a
        // non-empty value keeps only names containing it.
        ExpressionStarter<TbAgentAddStatus> pre = PredicateBuilder.New<TbAgentAddStatus>(true);
        if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            pre.And(status => status.AgentAddStatusName.Contains(paginationParam.FilterValue));

        entities = entities.Where(pre);
    }

    public virtual void Sort(ref IQueryable<TbAgentAddStatus> entities, PaginationParam paginationParam)
    {

        // Both FilterType and SortType must be non-empty or the query stays unordered; FilterType
        // names the property to sort by. Example: FilterType "AgentAddStatusName" with SortType
        // "asc" builds x => x.AgentAddStatusName and calls OrderBy, while any other SortType, such
        // as "ASC", gives OrderByDescending.
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
        {
            var parameter = Expression.Parameter(typeof(TbAgentAddStatus), "x");
            // PropertyOrField throws ArgumentException when FilterType is not a member of
            // TbAgentAddStatus.
            var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
            var lambda = Expression.Lambda(property, parameter);
            string methodOrder;
            if (paginationParam.SortType == "asc")
                methodOrder = "OrderBy";
            else
                methodOrder = "OrderByDescending";
            // Taking the two-parameter overload skips the one that takes an IComparer; the method
            // is closed over the entity and the property's type so the built lambda fits it.
            var method = typeof(Queryable).GetMethods()
                            .Where(m => m.Name == methodOrder)
                            .Single(m => m.GetParameters().Length == 2)
                            .MakeGenericMethod(typeof(TbAgentAddStatus), property.Type);
            entities = (IQueryable<TbAgentAddStatus>)method.Invoke(null, new object[] { entities, lambda });
        }
    }

}
