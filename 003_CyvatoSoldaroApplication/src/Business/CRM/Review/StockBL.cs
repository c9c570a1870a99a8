/*
 * Manages stock-taking sessions, each a master record with a status and detail lines that tie a
 * store item to a counted quantity. Register opens a session only when no session is open.
 * AddDetailsToMaster appends detail lines and then closes the session, and Edit reapplies the
 * single-open-session rule when a session is set back to open. GetByIdAsync loads one session with
 * its details and their items, then filters, sorts and pages the details in memory through
 * ApplyDetailFilter and Sort. The write methods turn exceptions into error responses instead of
 * throwing.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using System.Reflection;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class StockBL : EntitiesBusinessCommon<StockingMaster, StockingMasterDto, StockingMasterEditDto, StockParam>, IStockBL
    {
        /// <summary>
        /// Kept beyond the base constructor because AddDetailsToMaster also needs the store item
        /// repository, not only the stocking master repository handed to the base.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        public StockBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) :
            base(commonUOW.StockingMasterRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }
        /// <summary>
        /// Paging here applies to the detail lines of one master, not to masters. The whole detail
        /// collection is loaded with its store items, and filtering, sorting and paging all run in
        /// memory over it.
        /// </summary>
        public virtual async Task<Core.Common.Response.GeneralResponsePagination> GetByIdAsync(int id, StockDetailParam paginationParam)
        {
            // Fetch the StockingMaster record based on the provided Id
            var entity = await _repo.GetByIdWithIncludeAsync(
                s => s.Id == id,
                "StockingDetails.StoreItem" // Include related StockingDetails with their items
            );

            // Convert StockingMaster entity to DTO
            var entityDto = _mapper.Map<StockingMasterDto>(entity);

            // Get the filtered and paginated StockingDetails separately
            var detailsQuery = entity.StockingDetails.AsQueryable();

            // Apply filter based on filterType and filterValue
            detailsQuery = ApplyDetailFilter(detailsQuery, paginationParam);

            // Apply sorting
            Sort(ref detailsQuery, paginationParam);

            // Paginate StockingDetails separately
            PagedList<StockingDetail> paginatedDetails = PagedList<StockingDetail>.Create(
                detailsQuery,
                paginationParam.PageNumber,
                paginationParam.PageSize
            );

            // Map paginated StockingDetails to DTO
            var detailsDto = _mapper.Map<List<StockingDetailGetDto>>(paginatedDetails);

            // Calculate total pages
            var totalItems = detailsQuery.Count(); // Total number of items
            // The count is taken after filtering, so totals describe the filtered set. For
            // example, 25 matching details with PageSize 10 give 2.5, which is rounded up to 3
            // pages.
            var totalPages = (int)Math.Ceiling((double)totalItems / paginationParam.PageSize); // Calculate total pages

            // Return the StockingMaster DTO along with paginated StockingDetails
            return _iGeneralResponseMessageService.SuccessMessagePagination(new
            {
                StockingMaster = entityDto,
                StockingDetails = detailsDto, // Include paginated details here
                Pagination = new
                {
                    TotalItems = totalItems,
                    PageSize = paginationParam.PageSize,
                    PageNumber = paginationParam.PageNumber,
                    TotalPages = totalPages
                }
            }, totalItems, "", 200);
        }
        /// <summary>
        /// Keeps a single open session. If any master with open status exists, the new one is
        /// rejected with the findOpenStock message and nothing is added.
        /// </summary>
        public override async Task<Core.Common.Response.GeneralResponse> Register(StockingMasterEditDto TRegister)
        {
            try
            {
                // Check if there's an open stock
                var openStock = await _repo.GetByIdAsync(sm => sm.StockingStatus == StockingStatus.open);
                if (openStock != null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["findOpenStock"]);
                }

                // Audit fields are stamped after mapping, so values mapped from the DTO cannot
                // overwrite them.
                var entity = _mapper.Map<StockingMaster>(TRegister);
                // Log row registration
                LogRowRegister(ref entity);

                // Add to repository
                _repo.Add(entity);
                await _repo.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage();
            }
            catch (Exception ex)
            {
                // Any exception, including one raised while saving, becomes an error response
                // carrying its message.
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Every store item must exist. The first missing one ends the call with storeItemNotFound
        /// before SaveAllAsync runs, so nothing from that call is saved.
        /// </summary>
        public async Task<Core.Common.Response.GeneralResponse> AddDetailsToMaster(int stockingMasterId, List<StockingDetailEditDto> detailDtos)
        {
            try
            {
                // Fetch StockingMaster by Id
                var stockingMaster = await _repo.GetByIdAsync(sm => sm.Id == stockingMasterId);
                if (stockingMaster == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["stockingMasterNotFound"]);
                }

                foreach (var detailDto in detailDtos)
                {
                    // Check if StoreItem exists
                    var storeItem = await _commonUOW.StoreItemRepo.GetByIdAsync(detailDto.StoreItemId);
                    if (storeItem == null)
                    {
                        return _iGeneralResponseMessageService.ErrorMessage(_localizer["storeItemNotFound"]);

                    }

                    // Map DTO to entity
                    var detailEntity = _mapper.Map<StockingDetail>(detailDto);
                    // Copies the item's quantity at this moment onto the detail, so the detail
                    // keeps that figure even if the item's quantity changes later.
                    detailEntity.StoreItemQuantity = storeItem.Quantity;
                    // Log row registration
                    LogDetailRowRegister(ref detailEntity);
                    stockingMaster.StockingDetails.Add(detailEntity);
                }
                // After finish add details, every time the employee will add the StockingDetails it will set status =Close
                stockingMaster.StockingStatus = StockingStatus.close;

                // New details and the status change are saved in one call. An empty detail list
                // still closes the session.
                await _repo.SaveAllAsync();
                return _iGeneralResponseMessageService.SuccessMessage(_localizer["detailAddedSuccessfully"]);
            }
            catch (Exception ex)
            {
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message);
            }
        }
        /// <summary>
        /// The open-session check runs only when the edit sets status to open. It excludes the
        /// edited master itself, so re-saving the session that is already open is allowed. Because
        /// this check comes before the existence check, an unknown id can still receive
        /// findOpenStock.
        /// </summary>
        public override async Task<Core.Common.Response.GeneralResponse> Edit(int id, StockingMasterEditDto entityEdit)
        {
            try
            {
                if (entityEdit.StockingStatus == StockingStatus.open)
                {
                    // Check if there's an open stock
                    var openStock = await _repo.GetByIdAsync(sm => (sm.StockingStatus == StockingStatus.open && sm.Id != id));
                    if (openStock != null)
                    {
                        return _iGeneralResponseMessageService.ErrorMessage(_localizer["findOpenStock"]);
                    }
                }

                var entity = await _repo.GetByIdAsync(id);

                if (entity == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
                }

                // Map the entityEdit to the existing entity
                var mappedEntity = _mapper.Map(entityEdit, entity);

                // Log row edit if necessary
                LogRowEdit(ref mappedEntity);

                // Update the repository and save changes
                _repo.Update(mappedEntity);
                await _repo.SaveAllAsync();

                return _iGeneralResponseMessageService.SuccessMessage();
            }
            catch (Exception ex)
            {
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message);
            }
        }
        /// <summary>
        /// Status is matched against the text of its enum name, so "op" matches open.
        /// </summary>
        public override void Filter(ref IQueryable<StockingMaster> entities, StockParam paginationParam)
        {
            var predicate = LinqKit.PredicateBuilder.New<StockingMaster>(true);


            if (!string.IsNullOrEmpty(paginationParam.StockingStatusName))
            {
                predicate.And(o => o.StockingStatus.ToString().Contains(paginationParam.StockingStatusName));
            }
            // The date range applies only when both DateFrom and DateTo are given. It compares
            // date parts inclusively, and a lone DateFrom has no effect.
            if (paginationParam.DateFrom != null)
            {
                if (paginationParam.DateTo != null)
                {
                    predicate.And(task => task.Date.Date >= paginationParam.DateFrom.Value.Date && task.Date.Date <= paginationParam.DateTo.Value.Date);
                }
            }
            entities = entities.Where(predicate);
        }

        /// <summary>
        /// Every non-blank criterion narrows the loaded detail set, reading names through the
        /// StoreItem loaded by GetByIdAsync. Because the query runs over an in-memory collection,
        /// Contains is an ordinal, case-sensitive match.
        /// </summary>
        private IQueryable<StockingDetail> ApplyDetailFilter(IQueryable<StockingDetail> details, StockDetailParam paginationParam)
        {
            if (!string.IsNullOrWhiteSpace(paginationParam.StoreItemNameEn))
            {
                details = details.Where(d => d.StoreItem.NameEn.Contains(paginationParam.StoreItemNameEn));
                
            }

            // Filter based on FilterValue: partial matching on the store item's English name
            if (!string.IsNullOrWhiteSpace(paginationParam.FilterValue))
            {
                details = details.Where(d => d.StoreItem.NameEn.Contains(paginationParam.FilterValue));
            }
            if (!string.IsNullOrWhiteSpace(paginationParam.StoreItemNameEn))
            {
                details = details.Where(d => d.StoreItem.NameEn.Contains(paginationParam.StoreItemNameEn));
            }
            if (!string.IsNullOrWhiteSpace(paginationParam.StoreItemNameAr))
            {
                details = details.Where(d => d.StoreItem.NameAr.Contains(paginationParam.StoreItemNameAr));
            }
            if (paginationParam.StockingQuantity.HasValue)
            {
                // The quantity must match exactly. Null leaves it unrestricted.
                details = details.Where(d => d.StockingQuantity == paginationParam.StockingQuantity.Value);
            }
            if (!string.IsNullOrWhiteSpace(paginationParam.Note))
            {
                details = details.Where(d => d.Note.Contains(paginationParam.Note));
            }

            return details;
        }

        /// <summary>
        /// Builds the sort key at run time from FilterType as a member name of StockingDetail. For
        /// example, "StockingQuantity" with SortType "asc" yields OrderBy(x =&gt;
        /// x.StockingQuantity), and any SortType other than "asc" sorts descending. If either value
        /// is empty, the order is left unchanged.
        /// </summary>
        public virtual void Sort(ref IQueryable<StockingDetail> entities, StockDetailParam paginationParam)
        {

            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = System.Linq.Expressions.Expression.Parameter(typeof(StockingDetail), "x");
                // A FilterType that names no property or field of StockingDetail makes
                // PropertyOrField throw an ArgumentException.
                var property = System.Linq.Expressions.Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = System.Linq.Expressions.Expression.Lambda(property, parameter);

                string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Queryable has OrderBy overloads with and without an IComparer. Keeping
                // two-parameter methods leaves only the key-selector overload, which is then
                // closed over StockingDetail and the member's type.
                var method = typeof(Queryable).GetMethods()
                             .Where(m => m.Name == methodOrder && m.GetParameters().Length == 2)
                             .Single()
                             .MakeGenericMethod(typeof(StockingDetail), property.Type);

                entities = (IOrderedQueryable<StockingDetail>)method.Invoke(null, new object[] { entities, lambda });
            }

           
        }


        /// <summary>
        /// Stamps creation and last-edit fields with the same caller IP, clock time and user id, so
        /// a new detail reads as created and last modified at once.
        /// </summary>
        protected void LogDetailRowRegister(ref StockingDetail entity)
        {
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now; entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
        }
    }
}
