/*
 * Manages the service catalogue: create, edit, read, page, delete and sync services, along with
 * their gallery images, units and platforms. Writes go through the inherited _repo, which is the
 * same ServiceRepo exposed by _commonUOW. The mapper converts between DTOs and TbService, and the
 * helpers CreateImages and DeleteImages keep image files on disk aligned with ServiceImage rows.
 * Get runs a query through Filter and then Sort before paging. The store listing methods build
 * ServiceStoreDto lists and pass them through CheckList, which overwrites unit and service prices
 * from a matching active price list.
 */
#region Usaing
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Integration.Dto.OutSystem;
using Cyvato.Soldaro.Integration.Interfaces;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System.Linq.Expressions;
using System.Reflection;

#endregion

namespace Cyvato.Soldaro.Application.Business.Lookup;

public class ServiceBL : LookUpBusinessCommon<TbService, ServiceDto, ServiceEditDto, ServiceParam>, IServiceBL
{
    #region Constractor

    private readonly ICommonUOW _commonUOW;
    private readonly IOutSystemManager _iOutSystemManager;
    private readonly IConfiguration _config;
    private readonly IImageManager _image;

    /// <summary>
    /// The base class receives commonUOW.ServiceRepo, so changes made through _repo and through
    /// _commonUOW.ServiceRepo reach the same repository; SaveAll on either persists them.
    /// </summary>
    public ServiceBL(ICommonUOW commonUOW, IMapper mapper, IOutSystemManager IOutSystemManager, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService, IConfiguration config, IImageManager image) : base(commonUOW.ServiceRepo, mapper, responseMessageService, localizer, currentUser, clockService)
    {
        _commonUOW = commonUOW;
        _iOutSystemManager = IOutSystemManager;
        _config = config;
        _image = image;
    }

    #endregion

    /// <summary>
    /// Builds a new service from the DTO. SetNextCode runs before the gallery rows are created
    /// because each ServiceImage copies entity.ServiceCode. Gallery uploads are always added as
    /// non-primary. Image, when present, replaces the main ImageUrl.
    /// </summary>
    public override GeneralResponse RegisterLookupNoAsync(ServiceEditDto TRegister)
    {
        var entity = _mapper.Map<TbService>(TRegister);
        SetNextCode(ref entity);
        LogRowRegister(ref entity);
        if (TRegister.Images != null && TRegister.Images.Count > 0)
        {
            var paths = CreateImages(TRegister.Images);
            foreach (var path in paths)
            {
                entity.ServiceImages.Add(new Core.Entities.Lookup.ServiceImage()
                {
                    ServiceCode = entity.ServiceCode,
                    ImageUrl = path,
                    IsPrimary = false
                });
            }
        }
        if (TRegister.Image != null && TRegister.Image.Length > 0)
        {
            // Deletes any file the mapped entity already points to before the uploaded main image
            // takes its place.
            if (!string.IsNullOrEmpty(entity.ImageUrl))
            {
                _image.RemoveFile(entity.ImageUrl);
            }
            entity.ImageUrl = _image.CreateImage(TRegister.Image, Core.Dtos.Helper.ImageType.service);
        }

        _repo.Add(entity);
        _repo.SaveAll();
        return _iGeneralResponseMessageService.SuccessMessage(_localizer["RegisteredSuccessfully"]);
    }

    public async override Task<GeneralResponse> Edit(int id, ServiceEditDto entityEdit)
    {
        // Looks up the record by the DTO's ServiceCode and loads its units and platforms, so the
        // platform matching below can compare against the stored rows.
        var entityEditFind = await _repo.GetAll(a => a.ServiceCode == entityEdit.ServiceCode.Value, s => s.ServiceUnits, d => d.ServicePlatForms).FirstOrDefaultAsync();
        if (entityEditFind == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["EntityNotFound"]);
        }

        // Copies the stored row Id onto each incoming platform whose Platform value already
        // exists, so the mapper receives those Ids. Incoming platforms with no stored match keep
        // the Id they arrived with.
        if (entityEditFind.ServicePlatForms.Any())
        {
            foreach (var platform in entityEdit.ServicePlatForms)
            {
                var entityFind = entityEditFind.ServicePlatForms.Where(a => a.Platform == platform.Platform).FirstOrDefault();
                if (entityFind != null)
                {
                    platform.Id = entityFind.Id;
                }
            }
        }


        // Maps the edit DTO over the tracked entity in place. It must run after the platform Ids
        // are set and before the new images are attached.
        _mapper.Map(entityEdit, entityEditFind);

        if (entityEdit.Images != null && entityEdit.Images.Count > 0)
        {
            var paths = CreateImages(entityEdit.Images);

            foreach (var path in paths)
            {
                entityEditFind.ServiceImages.Add(new Core.Entities.Lookup.ServiceImage()
                {
                    ServiceCode = entityEditFind.ServiceCode,
                    ImageUrl = path,
                    IsPrimary = false
                });
            }
        }

        // A new main image deletes the previous file from disk before the new path is stored.
        // Without a new Image, ImageUrl keeps the value the mapping left.
        if (entityEdit.Image != null && entityEdit.Image.Length > 0)
        {
            if (!string.IsNullOrEmpty(entityEditFind.ImageUrl))
            {
                _image.RemoveFile(entityEditFind.ImageUrl);
            }

            entityEditFind.ImageUrl = _image.CreateImage(entityEdit.Image, Core.Dtos.Helper.ImageType.service);
        }
        LogRowEdit(ref entityEditFind);
        _repo.Update(entityEditFind);
       await _repo.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage(_localizer["UpdatedSuccessfully"]);
    }
    public async override Task<GeneralResponse> GetByIdAsync(int id)
    {
        // Loads the category, images, units and platforms so the mapped ServiceDto is complete.
        // Records flagged IsDeleted are reported as not found.
        var result = await _commonUOW.ServiceRepo.GetByIdAsync(a => a.ServiceCode == id && !a.IsDeleted, s => s.ServiceCategoryCodeNavigation, i => i.ServiceImages, d => d.ServiceUnits, c => c.ServicePlatForms);
        if (result == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["EntityNotFound"]);
        }

        var entity = _mapper.Map<ServiceDto>(result);

        return _iGeneralResponseMessageService.SuccessMessage(entity);
    }

    public override async Task<GeneralResponsePagination> Get(ServiceParam paginationParam)
    {


        // The base query excludes deleted services and also services whose category is deleted.
        // Filter and Sort then narrow and order it, and ProjectTo turns it into ServiceListDto
        // before PagedList pages by PageNumber and PageSize.
        var query = _repo.GetAll( a => !a.IsDeleted && !a.ServiceCategoryCodeNavigation.IsDeleted, s => s.ServiceCategoryCodeNavigation,s=> s.ServicePlatForms);
        Filter(ref query, paginationParam);
        Sort(ref query, paginationParam);
        var model = await PagedList<ServiceListDto>.CreateAsync(_mapper.ProjectTo<ServiceListDto>(query), paginationParam.PageNumber, paginationParam.PageSize);
        return _iGeneralResponseMessageService.SuccessMessagePagination(model, (int)model.TotalItems);
    }

    public async override Task<GeneralResponse> GetDropDown()
    {
        // ToListAsync loads every active, non-deleted service first, so the projection to
        // ServiceDeopDown runs in memory.
        var result = (await _repo.GetAll().Where(e => !e.IsDeleted && e.IsActive).ToListAsync()).Select(e => new ServiceDeopDown
        {
            Code = e.ServiceCode,
            Name = e.ServiceName,
            Price = e.Price

        }).ToList();
        return _iGeneralResponseMessageService.SuccessMessage(result);
    }
    public async override Task<GeneralResponse> DeleteById(int id)
    {
        // Loads the gallery images so their files and rows can be removed along with the service.
        var entityDeleteled = await _repo.GetByIdAsync(a => a.ServiceCode == id && !a.IsDeleted, s => s.ServiceCategoryCodeNavigation, i => i.ServiceImages);
        if (entityDeleteled == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
        }

        // حذف جميع الصور إن وجدت
        if (entityDeleteled.ServiceImages != null && entityDeleteled.ServiceImages.Any())
        {
            var imagePaths = entityDeleteled.ServiceImages.Select(img => img.ImageUrl).ToList();
            // Files are removed from disk before SaveAllAsync runs, so they are already gone if
            // the save later fails.
            DeleteImages(imagePaths);

            // إزالة الصور من القاعدة
            entityDeleteled.ServiceImages.Clear();
        }

        // ثم حذف الكائن من الـ DbSet الصحيح قبل الحفظ
        _repo.Delete(entityDeleteled);

        // حفظ التغييرات
        await _repo.SaveAllAsync();

        return _iGeneralResponseMessageService.SuccessMessage(_localizer["successdelete"]);
    }


    /// <summary>
    /// Returns false when the input is null or empty, or when no ServiceImage row has a matching
    /// ImageUrl. The files deleted are taken from the rows found, not from the input list, so paths
    /// with no row are ignored.
    /// </summary>
    public async Task<bool> DeleteImageAndRecordAsync(List<string> imagePaths)
    {
        if (imagePaths == null || !imagePaths.Any())
            return false;

        // جلب جميع الصور بناءً على المسارات
        var images = await _commonUOW.ServiceImageRepo.GetAllAsync(img => imagePaths.Contains(img.ImageUrl));

        if (images == null || !images.Any())
            return false;

        // حذف الصور من النظام
        var paths = images.Select(img => img.ImageUrl).ToList();
        DeleteImages(paths);

        // حذف السجلات من قاعدة البيانات
        _commonUOW.ServiceImageRepo.DeleteRange(images);
        await _commonUOW.SaveAllAsync();

        return true;
    }

    /// <summary>
    /// Saves each upload under the configured PhysicalSoldaroPath in a "service" subfolder, using a
    /// new GUID as the file name. It returns relative paths, e.g. an upload named "photo.jpg"
    /// yields "service/" plus 32 hex digits plus ".jpg". Those returned paths are what
    /// ServiceImage.ImageUrl stores.
    /// </summary>
    private List<string> CreateImages(List<IFormFile> files)
    {
        var pathName = _config.GetSection("Paths:PhysicalSoldaroPath").Value;
        var paths = new List<string>();
        foreach (var file in files)
        {
            var extension = Path.GetExtension(file.FileName);
            // The "N" format gives 32 hex digits with no hyphens, and the original extension is
            // kept.
            var fileName = $"{Guid.NewGuid():N}{extension}";


            var folderName = Path.Combine(pathName, Core.Dtos.Helper.ImageType.service.ToString());
            var path = Path.Combine(folderName, fileName);
            var folder = Path.Combine(Directory.GetCurrentDirectory(), folderName);

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folderName);
            }

            // FileMode.Create overwrites an existing file of the same name; the using declaration
            // closes the stream at the end of each loop pass.
            using var fileStrem = new FileStream(path, FileMode.Create);
            file.CopyTo(fileStrem);

            paths.Add(Core.Dtos.Helper.ImageType.service.ToString() + "/" + fileName);

        }
        return paths;
    }

    /// <summary>
    /// Resolves each stored relative path against PhysicalServicePath and the current directory,
    /// lowercasing the combined path. Only files that exist are deleted, so a missing file is
    /// skipped without error.
    /// </summary>
    private void DeleteImages(IEnumerable<string> paths)
    {
        foreach (var path in paths)
        {
            // Combine the PhysicalServicePath from configuration with the image path.
            var fullPath = Path.Combine(_config.GetSection("Paths:PhysicalServicePath").Value, path).ToLower();
            var directory = Path.Combine(Directory.GetCurrentDirectory(), fullPath);
            // Check if the file exists.
            if (File.Exists(directory))
            {
                // Delete the file.
                File.Delete(directory);
            }
        }
    }

    #region Helper

    /// <summary>
    /// Starts from PredicateBuilder.New(true) and ANDs in one condition per filter that is
    /// supplied. The IsStore == IsStoreItem condition is always added, so each page holds only
    /// store items or only non-store items.
    /// </summary>
    public void Filter(ref IQueryable<TbService> entities, ServiceParam paginationParam)
    {
        var filteredQuery = PredicateBuilder.New<TbService>(true);
        filteredQuery = filteredQuery.And(service => !service.IsDeleted);
        if (!string.IsNullOrEmpty(paginationParam.FilterValue))
        {
            filteredQuery = filteredQuery.And(service => service.ServiceName.Contains(paginationParam.FilterValue));
        }
        if (paginationParam.ServiceCategoryId.HasValue)
        {
            filteredQuery = filteredQuery.And(district => district.ServiceCategoryCode == paginationParam.ServiceCategoryId);
        }
        if (paginationParam.ServicePublish.HasValue)
        {
            filteredQuery = filteredQuery.And(district => district.ServicePublish == paginationParam.ServicePublish);
        }
        if (paginationParam.IsActive.HasValue)
        {
            filteredQuery = filteredQuery.And(district => district.IsActive == paginationParam.IsActive);
        }
        // Any non-null SKU adds the condition, so an empty string matches every service with a
        // non-null SKU.
        if (paginationParam.SKU != null)
        {
            filteredQuery = filteredQuery.And(district => district.SKU.Contains(paginationParam.SKU));
        }

        if (paginationParam.Platform.HasValue)
        {
            // Keeps services that have at least one platform row equal to the requested Platform.
            filteredQuery = filteredQuery.And(district => district.ServicePlatForms.Any(a =>a.Platform == paginationParam.Platform));
        }
        filteredQuery = filteredQuery.And(district => district.IsStore == paginationParam.IsStoreItem);
        entities = entities.Where(filteredQuery);

    }

    /// <summary>
    /// FilterType names a TbService property or field and is turned into a lambda at run time. An
    /// unknown name makes Expression.PropertyOrField throw. SortType "asc" selects OrderBy; any
    /// other non-empty value, "desc" included, sorts descending.
    /// </summary>
    public void Sort(ref IQueryable<TbService> entities, PaginationParam paginationParam)
    {
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
        {
            var paramterExpression = Expression.Parameter(typeof(TbService), "x");
            var propertyExpression = Expression.PropertyOrField(paramterExpression, paginationParam.FilterType);
            var sortExpression = Expression.Lambda(propertyExpression, paramterExpression);
            string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
            // Queryable has OrderBy overloads with and without a comparer; keeping only the
            // two-parameter one makes Single() find exactly the key-selector overload, which is
            // then closed over TbService and the property type.
            MethodInfo genericMethod =
                        typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder)
                        .Where(m => m.GetParameters().Length == 2).Single()
                        .MakeGenericMethod(typeof(TbService), propertyExpression.Type);

            entities = (IQueryable<TbService>)genericMethod.Invoke(null, new object[] { entities, sortExpression });
            return;
        }
        // With no sort requested, active services come first.
        entities = entities.OrderByDescending(a => a.IsActive);
    }


    #endregion

    public async Task<GeneralResponse> GetServiceLookup()
    {
        // Returns the ServicePublish enum values together with active, non-deleted categories as
        // id/name pairs for the form's selectors.
        var itemPeriods = CommonExtenion.GetEnumList<ServicePublish>();
        var serviceCategories = await _commonUOW.ServiceCategoryRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(a => new
        {
            id = a.ServiceCategoryCode,
            name = a.ServiceCategoryName

        }).ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(new { itemPeriods, serviceCategories });
    }
    /// <summary>
    /// Reports success even when no image has this Id; otherwise the file and then the row are
    /// removed.
    /// </summary>
    public async Task<GeneralResponse> DeleteImage(int Id)
    {
        var image = await _commonUOW.ServiceImageRepo.GetAll(img => img.Id == Id).FirstOrDefaultAsync();
        if (image != null)
        {
            DeleteImages(new List<string>() { image.ImageUrl });
            _commonUOW.ServiceImageRepo.Delete(image);
            await _commonUOW.SaveAllAsync();
        }

        return _iGeneralResponseMessageService.SuccessMessage();
    }
    /// <summary>
    /// Also reports success when the unit does not exist.
    /// </summary>
    public async Task<GeneralResponse> DeleteUnit(int Id)
    {
        var unit = await _commonUOW.ServiceUnitRepo.GetByIdAsync(Id);
        if (unit != null)
        {
            _commonUOW.ServiceUnitRepo.Delete(unit);
            await _commonUOW.SaveAllAsync();
        }
        return _iGeneralResponseMessageService.SuccessMessage();
    }
    public async Task<GeneralResponse> GetItemDropDown()
    {
        // Lists active store services. Units are ordered by ascending ConversionFactor, and
        // display joins name and price, e.g. "Soap, 12.5".
        var result = await _commonUOW.ServiceRepo.GetAll(a => !a.IsDeleted && a.IsActive && a.IsStore, a => a.ServiceUnits).Select(a => new {
            id = a.ServiceCode,
            name = a.ServiceName,
            display = a.ServiceName + ", "+a.Price,
            a.Price,
            a.ImageUrl,
            a.IsStore,
            units = a.ServiceUnits.OrderBy(a => a.ConversionFactor).Select(a => new
            {
                id = a.LargeUnitId,
                name = a.LargeUnit.NameAr,
                conversionFactor = a.ConversionFactor,
                a.Price
            })
        }).ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(result);
    }

    public async Task<GeneralResponse> GetServicesByCategoryStore(ServiceParamDto param)
    {
        // An empty or null category list returns a success response carrying the "invalidInput"
        // text rather than an error.
        if (param.serviceCategoryCodes == null || !param.serviceCategoryCodes.Any())
        {
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["invalidInput"]);
        }

        var query = _commonUOW.ServiceRepo
         .GetAll(s => s.IsStore && s.IsActive && !s.IsDeleted)
         .AsNoTracking();

        // A leading 0 means all categories: [0] or [0, 3] applies no category filter, while [3, 5]
        // keeps services in categories 3 or 5.
        if (param.serviceCategoryCodes.FirstOrDefault() != 0)
        {
            query = query.Where(a => param.serviceCategoryCodes.Contains(a.ServiceCategoryCode));
        }

        // Units are ordered by descending ConversionFactor and each starts at the service's own
        // Price. quantity and unitId default to 1, and stock and status are empty, so CheckList
        // and the client fill them in later.
        var services = await query
         .Select(a => new ServiceStoreDto
         {
             Id = a.ServiceCode,
             name = a.ServiceName,
             sku = a.SKU != null ? a.SKU.ToString() : "",
             description = a.ShortDescriptionAr,
             categoryName = a.ServiceCategoryCodeNavigation.ServiceCategoryName,
             display = a.ServiceName + ", " + a.Price,
             Price = a.Price,
             image = a.ImageUrl,
             IsStore = a.IsStore,
             quantity = 1,
             unitId = 1,
             stock = "",
             status = "",
             Units = a.ServiceUnits.OrderByDescending(s => s.ConversionFactor).Select(f => new UnitListDto
             {
                 id = f.LargeUnitId,
                 name = f.LargeUnit.NameAr,
                 conversionFactor = f.ConversionFactor,
                 price = a.Price
             }),
         }).ToListAsync();

        // Passes clientId as the price list Id, which takes precedence over clientGroupId inside
        // CheckList.
        services = await CheckList(services, param.clientGroupId, param.clientId);

        return _iGeneralResponseMessageService.SuccessMessage(services);

    }

    public async Task<GeneralResponse> GetServiceList(int clientGroupId, int clientId)
    {

        // Only categories flagged IsItemStore are returned, each starting unselected.
        var categories = await _commonUOW.ServiceCategoryRepo.GetAll(a => a.IsItemStore && a.IsActive && !a.IsDeleted).Select(a => new
        {
            id = a.ServiceCategoryCode,
            name = a.ServiceCategoryName,
            imageUrl = a.ImageUrl,
            isSelected = false
        }).ToListAsync();


        var services = await _commonUOW.ServiceRepo
         .GetAll(s => s.IsStore && s.IsActive && !s.IsDeleted)
         .AsNoTracking()
         .Select(a => new ServiceStoreDto
         {
             Id = a.ServiceCode,
             name = a.ServiceName,
             sku = a.SKU != null ? a.SKU.ToString() : "",
             description = a.ShortDescriptionAr,
             categoryName = a.ServiceCategoryCodeNavigation.ServiceCategoryName,
             categoryId = a.ServiceCategoryCodeNavigation.ServiceCategoryCode,
             display = a.ServiceName + ", " + a.Price,
             Price = a.Price,
             image = a.ImageUrl,
             IsStore = a.IsStore,
             quantity = 1,
             unitId = 1,
             stock = "",
             status = "",
             Units = a.ServiceUnits.OrderByDescending(s => s.ConversionFactor).Select(f => new UnitListDto
             {
                 id = f.LargeUnitId,
                 name = f.LargeUnit.NameAr,
                 conversionFactor = f.ConversionFactor,
                 price = a.Price
             }),
             isSelected = false,
             isFree=false

         }).ToListAsync();

        services = await CheckList(services, clientGroupId, clientId);

        return _iGeneralResponseMessageService.SuccessMessage(new { Services = services, Categories = categories });

    }
    /// <summary>
    /// Chooses one active price list: the one whose Id equals priceId when it is positive,
    /// otherwise the one for clientGroupId when that is positive, otherwise the first active list
    /// at all. With no list found, services come back unchanged.
    /// </summary>
    private async Task<List<ServiceStoreDto>> CheckList(List<ServiceStoreDto> services, int? clientGroupId, int? priceId)
    {

        var counter = 0;
        try
        {
            var queryPrice = _commonUOW.PriceListMasterRepo.GetAll(a => a.IsActive && !a.IsDeleted, s => s.PriceListDetail);

            if (priceId.HasValue && priceId > 0)
            {
                queryPrice = queryPrice.Where(a => a.Id == priceId);
            }
            else if (clientGroupId.HasValue && clientGroupId > 0)
            {
                queryPrice = queryPrice.Where(a => a.ClientGroupId == clientGroupId);
            }


            var price = await queryPrice.FirstOrDefaultAsync();
            if (price == null)
            {
                return services;
            }
            foreach (var service in services)
            {
                counter++;
                // Each unit takes Price and ItemPrice from the detail that matches both the item
                // and the unit, e.g. item 7 with unit 2. Units with no matching detail keep the
                // service's base price.
                foreach (var unit in service.Units)
                {
                    var priceServiceUnit = price.PriceListDetail.Where(a => a.ItemId == service.Id && a.UnitId == unit.id).FirstOrDefault();
                    if (priceServiceUnit != null)
                    {
                        unit.price = priceServiceUnit.Price;
                        unit.priceOld = priceServiceUnit.ItemPrice;
                    }
                }
                // Units arrive ordered by descending ConversionFactor, so the service's Price and
                // PriceOld come from its largest unit. With factors 12 and 1, the factor-12 unit's
                // price is used.
                var firstUnit = service.Units.FirstOrDefault();
                if (firstUnit != null)
                {
                    service.Price = firstUnit.price;
                    service.PriceOld = firstUnit.priceOld;
                }
            }

            return services;
        }
        catch (Exception)
        {

            throw new Exception();
        }

    }
    /// <summary>
    /// Pushes the service to the external product system. The default code is "VS" plus the code,
    /// e.g. 42 gives "VS42", and the categ_id is the category code. api_id is the stored RefId when
    /// there is one, otherwise the ServiceCode.
    /// </summary>
    public async Task<GeneralResponse> SyncOdoo(SyncDto dto)
    {

        var service = await _commonUOW.ServiceRepo.GetAll(a => a.ServiceCode == dto.Id).FirstOrDefaultAsync();
        if (service == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
        }
        var model = new CreateProductDto
        {
            name = service.ServiceName.Trim(),
            default_code ="VS"+service.ServiceCode,
            categ_id=service.ServiceCategoryCode,
            api_id = service.RefId ?? service.ServiceCode
        };
        var resultSync = await _iOutSystemManager.UpdateProduct(model);
      // Stores the code the sync returned in RefId only when the result reports IsUpdate.
      // Otherwise the external message is returned as an error and nothing is saved.
      if (resultSync.IsUpdate)
      {
            service.RefId = resultSync.Code;
            _commonUOW.ServiceRepo.Update(service);
            await _commonUOW.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(service);
        }
        return _iGeneralResponseMessageService.ErrorMessage(resultSync.Message);

       
    }



}
