/*
 * Handles product offers for the application: paged listing with filtering and sorting, loading
 * one offer with its quantities and services, creating and editing offers, and two read-only
 * endpoints for the sales side. Each public method builds a query, maps the rows into DTOs or
 * anonymous shapes, and wraps the result in a response from the message service. Get applies
 * Filter and then Sort to the same query before paging, so both overrides shape the listing. Reads
 * go through the unit of work's repositories, except GetByIdAsync, which queries the DbContext
 * directly so it can chain ThenInclude down to each service's category.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Core.Common;
using Cyvato.Soldaro.Application.Business.Hr;
using Cyvato.Soldaro.Application.Business.Lookup;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.Dtos.Marketing;
using Cyvato.Soldaro.Application.IBusiness.Marketing;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Marketing;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Repository;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    /// <summary>
    /// Business logic for ProductOffer rows, with ProductOfferDto as the read shape,
    /// EditProductOfferDto as the write shape and ProductOfferParam carrying paging, filter and
    /// sort input.
    /// </summary>
    public class ProductOfferBL :
              EntitiesBusinessCommon<
                 //Table
                  ProductOffer,
                  //MainDto
                  ProductOfferDto,
                  //registerDto
                  EditProductOfferDto,
                  //param
                  ProductOfferParam
                  >
                , IProductOfferBL
    {
        /// <summary>
        /// Gives access to the service, category and offer repositories used by the lookup and
        /// active-offer queries.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        private readonly IImageManager _imageManager;
        /// <summary>
        /// Queried directly where nested includes through services to their categories are needed.
        /// </summary>
        private readonly AppDbContext _db;

        /// <summary>
        /// The offer repository from the unit of work is passed to the base class, which makes it
        /// the _repo that Get, Register and Edit use.
        /// </summary>
        public ProductOfferBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger,
          IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService,
          IRolePermission IRolePermission, ICurrentUser currentUser, IImageManager imageManager, AppDbContext db
            )
            : base(commonUOW.ProductOfferRepo, mapper, accessor, logger,
             localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _imageManager = imageManager;
            _db = db;
        }
        public override async Task<GeneralResponsePagination> Get(ProductOfferParam paginationParam)
        {
            // Loads creator, last modifier and quantities alongside each non-deleted offer.
            IQueryable<ProductOffer> entities = _repo.GetAll(
                a => !a.IsDeleted,
                t => t.Creator,
                m => m.LastModifier,
                p=>p.ProductOfferQuantities
                );


            //case for pagination
            Filter(ref entities, paginationParam);
            // Sorting runs after filtering and before paging, so page boundaries follow the
            // requested order.
            Sort(ref entities, paginationParam);


            // The projection runs inside the query, so only the requested page is turned into
            // DTOs.
            PagedList<ProductOfferDto> ListToReturn = await PagedList<ProductOfferDto>.CreateAsync(_mapper.ProjectTo<ProductOfferDto>(entities), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(ListToReturn, ListToReturn.TotalItems, "DataFound");

        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // Returns null when no offer has this id; the null check below depends on the mapper
            // also giving null for that case.
            var ListItem = await
                _db.ProductOffers.Where(a => a.Id == id).Include(a => a.ProductOfferQuantities)
                .Include(x => x.ProductOfferServices).ThenInclude(x => x.Service).ThenInclude(x => x.ServiceCategoryCodeNavigation)
                .FirstOrDefaultAsync()
                ;

              var productOfferDto = _mapper.Map<ProductOfferDto>(ListItem);


            if (productOfferDto == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }
            return _iGeneralResponseMessageService.SuccessMessage(productOfferDto);
        }
        public override async Task<GeneralResponse> Register(EditProductOfferDto TRegister)
        {
            try
            {
                // Child collections in the DTO are mapped with the offer, so one save stores the
                // offer and its children together.
                ProductOffer entity = _mapper.Map<ProductOffer>(TRegister);

                // Fills in the creation and modification audit fields before the insert.
                this.LogRowRegister(ref entity);
                _repo.Add(entity);
                await _repo.SaveAllAsync();

                return _iGeneralResponseMessageService.SuccessMessage(null);
            }
            catch (Exception ex)
            {
                // Any failure while mapping or saving becomes an error response carrying the
                // exception message instead of being thrown.
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message);
            }
        }
        public override async Task<GeneralResponse> Edit(int id, EditProductOfferDto entityEdit)
        {
            // Services and quantities are loaded so that mapping onto this tracked instance can
            // update its child collections.
            ProductOffer id_name = await _repo.SingleOrDefaultAsync(a => a.Id == id,
                          o=>o.ProductOfferServices,
                          p=>p.ProductOfferQuantities
                          );

            if (id_name == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }

            ProductOffer entity;

            // Maps into the loaded instance rather than a new one, so fields the DTO does not map
            // keep their stored values.
            entity = _mapper.Map<EditProductOfferDto, ProductOffer>(entityEdit, id_name);


            // Only the last-modification audit fields are touched on edit; creation data stays as
            // loaded.
            this.LogRowEdit(ref entity);

            _repo.Update(entity);
            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage(null);
        }
        /// <summary>
        /// Builds a single predicate from the optional filter fields, each added with And only when
        /// that field is supplied.
        /// </summary>
        public override void Filter(ref IQueryable<ProductOffer> entities, ProductOfferParam paginationParam)
        {
            //get all item that not deleted
            var predicate = PredicateBuilder.New<ProductOffer>(true);
            // A predicate started with true matches every row, so when no optional filter is set
            // only this deleted check applies.
            predicate = predicate.And(offer => !offer.IsDeleted);

            if (!string.IsNullOrWhiteSpace(paginationParam.Title))
            {
                // Substring match on the title; whitespace-only input is treated as no filter.
                predicate = predicate.And(offer => offer.Title.Contains(paginationParam.Title));
            }

            if (paginationParam.OfferType.HasValue)
            {
                // The numeric offer type from the parameter is cast to the enum so it can be
                // compared with the column.
                predicate = predicate.And(offer => offer.OfferType == (OfferType)paginationParam.OfferType.Value);
            }

            if (paginationParam.IsActive.HasValue)
            {
                predicate = predicate.And(offer => offer.IsActive == paginationParam.IsActive.Value);
            }

            // The date range applies only when both ends are given; a DateFrom with no DateTo, or
            // the reverse, filters nothing.
            if (paginationParam.DateFrom.HasValue)
            {
                if (paginationParam.DateTo.HasValue)
                {
                    // Both ends are inclusive: with DateFrom 1 and DateTo 10 on the same scale,
                    // start dates 1, 5 and 10 pass and 11 does not.
                    predicate = predicate.And(offer => offer.StartDate <= paginationParam.DateTo.Value
                                                      && offer.StartDate >= paginationParam.DateFrom.Value);
                }

            }
            entities = entities.Where(predicate);



        }

        /// <summary>
        /// Stamps a new ProductOfferService row, setting creation and last-edit fields to the same
        /// current user, IP address and time.
        /// </summary>
        protected void LogRowRegister(ref ProductOfferService entity)
        {
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;

            entity.LastModificationTime = entity.CreationTime = new DateTime?(_iClockService.Now);
            entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;



        }

        /// <summary>
        /// Updates only the last-edit IP address, time and user of a ProductOfferService row.
        /// </summary>
        protected void LogRowEdit(ref ProductOfferService entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = new DateTime?(_iClockService.Now);
            entity.LastModifierId = _iCurrentUser.Id;

        }




        

        #region Active Offer
      
        /// <summary>
        /// Returns offers running today with their quantity tiers and their services split into two
        /// lists, in a shape built for direct use by the caller.
        /// </summary>
        public async Task<GeneralResponse> GetActiveOffer()
        {
          
            // Retrieve the list of ProductOffers with their quantities and services
            var productOffers = await _commonUOW.ProductOfferRepo
                .GetAll(a=> a.StartDate <= _iClockService.Now.Date && a.EndDate >= _iClockService.Now.Date
                     && a.IsActive && !a.IsDeleted
                    ,s=>s.ProductOfferServices)
                .OrderBy(a => a.QuantityX)
                 .Select(x => new
                {
                    id = x.Id,
                    Title = x.Title,
                    EndDate = x.EndDate,
                    OfferType = x.OfferType,
                    QuantityX = x.QuantityX,
                    QuantityY = x.QuantityY,
                    DiscountRate = x.DiscountRate,
                    DiscountAmount = x.DiscountAmount,
                    PaymentTypeCode = x.PaymentTypeCode,
                    MinPurchaseAmount = x.MinPurchaseAmount,
                    MinPurchaseQuantity = x.MinPurchaseQuantity,
                    ProductOfferQuantities = x.ProductOfferQuantities
                    .Select(q => new
                    {
                        offerId = q.ProductOfferId,
                        quantityX = q.QuantityX,
                        quantityY = q.QuantityY
                    }),
                    ProductServicesX = x.ProductOfferServices.Where(f => (int)f.ServiceType == 1).Select(s => new
                    {
                        Id = s.ServiceId,
                        name = s.Service.ServiceName
                    }),
                    ProductServicesY = x.ProductOfferServices.Where(f => (int)f.ServiceType == 2).Select(s => new
                    {
                        Id = s.ServiceId,
                        name = s.Service.ServiceName,
                        offerId = x.Id,  // Include offerId
                        offerName = x.Title,
                        quantityY = x.QuantityY,
                        title = x.Title,
                        sku = s.Service.SKU != null ? s.Service.SKU.ToString() : "",
                        categoryName = s.Service.ServiceCategoryCodeNavigation.ServiceCategoryName,
                        categoryId = s.Service.ServiceCategoryCode,
                        Price = 0,
                        image = s.Service.ImageUrl,
                        IsStore = s.Service.IsStore,
                        quantity = 1,
                        unitId = 1,
                        stock = "",
                        status = "",
                           isSelected = false,
                        isFree = true,
                        Units = s.Service.ServiceUnits.OrderByDescending(d => d.ConversionFactor).Select(f => new UnitListDto
                        {
                            id = f.LargeUnitId,
                            name = f.LargeUnit.NameAr,
                            conversionFactor = f.ConversionFactor,
                            price = 0
                        })
                    })
                })
                .ToListAsync();





            return _iGeneralResponseMessageService.SuccessMessage(productOffers);
        }
        #endregion 

        #region GetLookups




        /// <summary>
        /// Collects the active, non-deleted categories and services flagged for the store into one
        /// response, which uses two separate queries.
        /// </summary>
        public async Task<GeneralResponse> GetLookups()
        {
            var categoryLookups = await _commonUOW.ServiceCategoryRepo.GetAll(a => !a.IsDeleted && a.IsActive && a.IsItemStore)
                  .Select(a => new { id = a.ServiceCategoryCode, name = a.ServiceCategoryName })
                  .ToListAsync();

            // Each item carries its category name and id so the caller can group or filter items
            // by category.
            var itemLookups = await _commonUOW.ServiceRepo.GetAll(a => !a.IsDeleted && a.IsActive && a.IsStore, s => s.ServiceCategoryCodeNavigation)
            .Select(a => new
                        {
                            id = a.ServiceCode,
                            name = a.ServiceName,

                            serviceCategoryName = a.ServiceCategoryCodeNavigation.ServiceCategoryName,
                            categoryId = a.ServiceCategoryCode,
                            price = a.Price

                        })
                   .ToListAsync();

          

            var result = new
            {
                CategoryLookups = categoryLookups,
                ItemLookups = itemLookups,

            };

            return _iGeneralResponseMessageService.SuccessMessage(result);
        }




        #endregion

        #region Sort

        /// <summary>
        /// Sorts by a property chosen by name at run time; without a property name and a direction,
        /// active offers are listed first.
        /// </summary>
        public override void Sort(ref IQueryable<ProductOffer> entities, ProductOfferParam paginationParam)
        {
            

            // Both values are needed: FilterType names the property and SortType picks the
            // direction.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ProductOffer), "x");
                // Throws when FilterType does not match a property or field of ProductOffer, so a
                // wrong name fails the whole request.
                var property = System.Linq.Expressions.Expression.PropertyOrField(parameter, paginationParam.FilterType);

                var lambdaExpression = System.Linq.Expressions.Expression.Lambda(property, parameter);

                // Only the exact value "asc" sorts ascending; any other non-empty value sorts
                // descending.
                string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";

                // Queryable has two OrderBy overloads, and only the one without a comparer takes
                // two parameters, so Single finds exactly one.
                var orderByMethod = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single();

                // The key type comes from the chosen property, so value types such as bool or
                // DateTime sort without boxing.
                var orderByGenericMethod = orderByMethod.MakeGenericMethod(new[] { typeof(ProductOffer), property.Type });

                // The method is static, so the target is null; the result stays an IQueryable, so
                // sorting still runs in the database.
                entities = (IQueryable<ProductOffer>)orderByGenericMethod.Invoke(null, new object[] { entities, lambdaExpression });
            }
            else
            {
                // True sorts after false, so descending puts active offers before inactive ones.
                entities = entities.OrderByDescending(a => a.IsActive);
             
            }
            return;
        }
        #endregion 
    }
}
