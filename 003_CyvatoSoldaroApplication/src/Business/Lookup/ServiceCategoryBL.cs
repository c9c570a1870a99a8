/*
 * Manages service category lookup rows through the shared lookup base class: create, edit, hard
 * delete, bulk soft delete and paged listing. Category images are written and removed through the
 * image manager alongside the row, and the returned path is kept in ImageUrl. Listings pass
 * through the overridden Filter and Sort, and two lookup queries project rows to image lookup
 * items.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Application.IBusiness.Common;
using System.Linq.Expressions;
using cl = Cyvato.Soldaro.Application.Common.Messages.Labels;

namespace Cyvato.Soldaro.Application.Business.Lookup;

/// <summary>
/// Binds the lookup base to the category entity and ServiceDtoParam, whose IsStoreItem flag the
/// filter uses; the base gets commonUOW.ServiceCategoryRepo as _repo.
/// </summary>
public class ServiceCategoryBL : LookUpBusinessCommon<TbServiceCategory, ServiceCategoryDto, ServiceCategoryEditDto, ServiceDtoParam>, IServiceCategoryBL
{
    private readonly ICommonUOW _commonUOW;
    private readonly IConfiguration  _config;
    private readonly IImageManager _image;

    public ServiceCategoryBL(ICommonUOW commonUOW, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService, IConfiguration config, IImageManager image)
        : base(commonUOW.ServiceCategoryRepo, mapper, responseMessageService, localizer, currentUser, clockService)
    {
        _commonUOW = commonUOW;
        _config = config;
        _image = image;
    }

    /// <summary>
    /// Maps the DTO, assigns the next code and registration audit fields, and stores an image only
    /// when one was supplied, then adds and saves synchronously.
    /// </summary>
    public override GeneralResponse RegisterLookupNoAsync(ServiceCategoryEditDto TRegister)
    {

        var newElement = _mapper.Map< TbServiceCategory>(TRegister);
        SetNextCode(ref newElement);
        LogRowRegister(ref newElement);

        // A null or zero-length image skips file creation, so ImageUrl is not set here.
        if (TRegister.Image != null && TRegister.Image.Length > 0)
        {
            newElement.ImageUrl = _image.CreateImage(TRegister.Image, ImageType.ServiceCategory);
        }

        _repo.Add(newElement);
        _repo.SaveAll();

        return _iGeneralResponseMessageService.SuccessMessage(_localizer[cl.RegisteredSuccessfully]);
    }

    public override async Task<GeneralResponse> Edit(int id, ServiceCategoryEditDto entityEdit)
    {
        // A soft-deleted row gets the same not-found error as a missing one, with status 400.
        var entityFromDb = await _repo.GetByIdAsync(e => e.ServiceCategoryCode == id && !e.IsDeleted);
        if (entityFromDb == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer[cl.EntityNotFound], 400);
        }

        // DTO values are copied onto the loaded entity before the image step, so the ImageUrl
        // assigned below is the one saved.
        _mapper.Map(entityEdit,entityFromDb);

        if (entityEdit.Image != null && entityEdit.Image.Length > 0)
        {
            // The old file is removed before its replacement is created; an empty ImageUrl means
            // there is nothing to remove.
            if (!string.IsNullOrEmpty(entityFromDb.ImageUrl))
            {
                _image.RemoveFile(entityFromDb.ImageUrl);
            }
            entityFromDb.ImageUrl = _image.CreateImage(entityEdit.Image, ImageType.ServiceCategory);
        }

        LogRowEdit(ref entityFromDb);

        _repo.Update(entityFromDb);
        await _repo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage(_localizer[cl.UpdatedSuccessfully]);

    }

    /// <summary>
    /// Hard delete: the row is removed, unlike DeleteRangeSoft, which only flags rows.
    /// </summary>
    public override async Task<GeneralResponse> DeleteById(int id)
    {
        var entity = await _repo.GetByIdAsync(e => e.ServiceCategoryCode == id && !e.IsDeleted);
        if (entity == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer[cl.EntityNotFound], 400);
        }

        if (!string.IsNullOrEmpty(entity.ImageUrl))
        {
            _image.RemoveFile(entity.ImageUrl);
        }

        _repo.Delete(entity);
        await _repo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage(_localizer[cl.DeletedPermanently]);
    }

    public override void Filter(ref IQueryable<TbServiceCategory> entities, ServiceDtoParam paginationParam)
    {

        // Starting from true lets an empty AND chain match every row; And on an ExpressionStarter
        // updates the starter itself, so results need no reassignment.
        ExpressionStarter<TbServiceCategory> filters = PredicateBuilder.New<TbServiceCategory>(true);
        filters.And(serviceCategory => !serviceCategory.IsDeleted);

        if (!string.IsNullOrEmpty(paginationParam.FilterValue))
        {
            filters.And(serviceCategory => serviceCategory.ServiceCategoryName.Contains(paginationParam.FilterValue));
        }

        // Applied unconditionally, so a listing holds either store-item categories or the others,
        // never both.
        filters.And(serviceCategory => serviceCategory.IsItemStore == paginationParam.IsStoreItem);

        entities = entities.Where(filters);

    }

    /// <summary>
    /// Non-store, non-deleted categories as code, name and image path; the same query as
    /// GetServiceCategoryByType(false).
    /// </summary>
    public async Task<GeneralResponse> ServiceCategoryLookUp()
    {
        var entities = await _commonUOW.ServiceCategoryRepo.GetAll(a => a.IsItemStore == false  && !a.IsDeleted).Select(a => new ImageLookupItem<int, string, string, bool>(a.ServiceCategoryCode, a.ServiceCategoryName, a.ImageUrl, false)).ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(entities);
    }

    public override void Sort(ref IQueryable<TbServiceCategory> entities, ServiceDtoParam paginationParam)
    {
        // Custom ordering needs both a property name and a direction; otherwise active rows come
        // first.
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
        {
            var parameter = Expression.Parameter(typeof(TbServiceCategory), "x");
            // FilterType is read as an entity property or field name; an unknown name makes
            // PropertyOrField throw ArgumentException.
            var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
            var lambda = Expression.Lambda(property, parameter);
            // Any value other than exactly "asc", such as "ASC", sorts descending.
            var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
            // Picks the two-parameter overload, the one without a comparer, closed over the entity
            // and property type, e.g. (TbServiceCategory, string) for a string property.
            var orderBy = typeof(Queryable).GetMethods()
                   .Where(m => m.Name == methodOrder)
                   .Single(m => m.GetParameters().Length == 2)
                   .MakeGenericMethod(typeof(TbServiceCategory), property.Type);

            entities = (IQueryable<TbServiceCategory>)orderBy.Invoke(null, new Object[] { entities, lambda });
            return;
        }

        entities = entities.OrderByDescending(a => a.IsActive);

    }

    /// <summary>
    /// With no argument, store-item categories are listed.
    /// </summary>
    public async Task<GeneralResponse> GetServiceCategoryByType(bool isStore = true)
    {
        var entities = await _commonUOW.ServiceCategoryRepo.GetAll(a => a.IsItemStore == isStore && !a.IsDeleted).Select(a => new ImageLookupItem<int, string, string, bool>(a.ServiceCategoryCode, a.ServiceCategoryName, a.ImageUrl,false)).ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(entities);
    }

    /// <summary>
    /// Ids with no row are skipped; the lookup does not exclude rows already flagged as deleted.
    /// </summary>
    public override async Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects)
    {
        var entities = new List<TbServiceCategory>();

        foreach (var id in arrayObjects)
        {
            var entity = await _repo.GetAll(a => a.ServiceCategoryCode == id, s=> s.TbServices).FirstOrDefaultAsync();
            // The first category still holding a non-deleted service ends the call with
            // "servicesFound", and nothing is saved, even for ids checked earlier.
            if (entity != null && entity.TbServices.Any(a => !a.IsDeleted))
            {
                return _iGeneralResponseMessageService.ErrorMessage("servicesFound");
            }
            if (entity != null)
            {
                entity.IsDeleted = true;
                LogRowEdit(ref entity);
                entities.Add(entity);
            }


        }

        // When no id matched, saving is skipped and success is still returned.
        if (entities.Any())
        {
            _repo.UpdateRange(entities);
            await _repo.SaveAllAsync();
        }

        return _iGeneralResponseMessageService.SuccessMessage();
    }
}
