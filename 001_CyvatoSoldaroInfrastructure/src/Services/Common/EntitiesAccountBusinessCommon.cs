/*
 * Generic create, read, update and delete service for entities that belong to an account, where
 * every query is limited to rows whose AccountId matches the current user's. Reads build an entity
 * query, pass it through the overridable Filter and Sort hooks, and project it into DTOs with
 * AutoMapper ProjectTo, so the work runs in the database. Writes map an edit DTO onto an entity,
 * stamp the audit fields (IP, time, user) through LogRowRegister or LogRowEdit, and then save
 * through the repository. Results are wrapped by the response message service with message keys
 * such as "DataFound" or "NotFound".
 */
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.MultiVendor;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Interfaces.Common;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Core.Common.Dto;
using Core.Common;
using System.Linq.Expressions;
using System.Reflection;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    /// <summary>
    /// T must derive from BaseEntityAccount, which supplies AccountId, IsDeleted and the audit
    /// fields. TEdit must carry a nullable Id, which RegisterAndUpdateAsync and Edit use to choose
    /// and load the row.
    /// </summary>
    public class EntitiesAccountBusinessCommon<T, TDtoGet, TEdit, TPagination> : IEntitiesAccountBusinessCommon<T, TDtoGet, TEdit, TPagination>
         where T : BaseEntityAccount
         where TDtoGet : class
         where TEdit : IBaseIdNullable
         where TPagination : IPaginationParam

    {
        protected readonly IRepositoryApp<T> _repo;
        protected readonly IMapper _mapper;
        /// <summary>
        /// Supplies AccountId for every query, plus Id and RemoteIpAddress for the audit stamps.
        /// </summary>
        protected readonly ICurrentUser _iCurrentUser;
        protected readonly ILogCustom _logger;
        protected readonly IStringLocalizerCustom _localizer;
        protected readonly IGeneralResponseMessageService _iGeneralResponseMessageService;
        protected readonly IClockService _iClockService;

        public EntitiesAccountBusinessCommon(IRepositoryApp<T> Repo, IMapper mapper,
            ICurrentUser ICurrentUser, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
        {
            _repo = Repo;
            _mapper = mapper;
            _iCurrentUser = ICurrentUser;
            _logger = logger;
            _localizer = localizer;
            _iGeneralResponseMessageService = iRepositoryMessage;
            _iClockService = iClockService;
        }


        /// <summary>
        /// Filter and Sort act on entity properties before ProjectTo, so both translate to SQL.
        /// Filter is always called here, and the page window is applied by PagedList.CreateAsync.
        /// TotalItems is passed on so the caller can compute the page count.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> Get(TPagination paginationParam)
        {
            var entities = _repo.GetAll(n => n.AccountId == _iCurrentUser.AccountId && !n.IsDeleted).AsNoTracking();
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            var query = _mapper.ProjectTo<TDtoGet>(entities);
            var paginatedList = await PagedList<TDtoGet>.CreateAsync(query, paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(paginatedList, paginatedList.TotalItems, "DataFound");
        }

        public virtual async Task<GeneralResponse> GetAll(TPagination paginationParam)
        {
            var entities = _repo.GetAll(n => n.AccountId == _iCurrentUser.AccountId && n.IsDeleted != true);

            // Unlike Get, Filter runs only when both FilterType and FilterValue are non-empty.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                Filter(ref entities, paginationParam);
            }

            // Fixed oldest-first order by CreationTime. SortType is ignored, and there is no
            // paging, so every matching row is loaded.
            entities = entities.OrderBy(a => a.CreationTime);
            var query = _mapper.ProjectTo<TDtoGet>(entities);

            var data = await query.ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(data);
        }

        /// <summary>
        /// Returns every live row of the account in the BaseListDto shape, unpaged. GetAllList
        /// below produces the same result.
        /// </summary>
        public virtual async Task<GeneralResponse> GetDropDown()
        {
            var entities = _repo.GetAll(n => n.AccountId == _iCurrentUser.AccountId && n.IsDeleted != true).AsNoTracking();
            var query = _mapper.ProjectTo<BaseListDto>(entities);
            var data = await query.ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(data);
        }

        public virtual async Task<GeneralResponse> GetAllList()
        {
            var entities = _repo.GetAll(n => n.AccountId == _iCurrentUser.AccountId && n.IsDeleted != true).AsNoTracking();
            var query = _mapper.ProjectTo<BaseListDto>(entities);
            var data = await query.ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(data);
        }

        public virtual async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // No IsDeleted check here, so a soft-deleted row of the account is still returned.
            // Projecting to TEdit gives the shape that Edit accepts back.
            var entity = _repo.GetAll(a => a.Id == id && a.AccountId == _iCurrentUser.AccountId).AsNoTracking();
            var entityEdit = await _mapper.ProjectTo<TEdit>(entity).FirstOrDefaultAsync();
            if (entityEdit != null)
            {
                return _iGeneralResponseMessageService.SuccessMessage(entityEdit);
            }
            else
            {
                return _iGeneralResponseMessageService.ErrorMessage("NotFound");
            }
        }

        public virtual async Task<GeneralResponse> Register(TEdit TRegister)
        {
            // The stamp runs after mapping, so AccountId and the creation fields come from the
            // current user and clock, not from the DTO.
            var entityToAdd = _mapper.Map<T>(TRegister);
            LogRowRegister(ref entityToAdd);
            _repo.Add(entityToAdd);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Synchronous twin of Register, using SaveAll.
        /// </summary>
        public virtual GeneralResponse RegisterNoAsync(TEdit TRegister)
        {
            var entityToAdd = _mapper.Map<T>(TRegister);
            LogRowRegister(ref entityToAdd);
            _repo.Add(entityToAdd);
            _repo.SaveAll();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public virtual async Task<GeneralResponse> RegisterAndUpdateAsync(TEdit TSaveAndUpdate)
        {
            // A null or zero Id means a new row. Id = 0 goes to Register, while Id = 7 goes to
            // Edit.
            if ((TSaveAndUpdate.Id is null || TSaveAndUpdate.Id == 0))
            {
                return await Register(TSaveAndUpdate);
            }
            return await Edit(TSaveAndUpdate);
        }

        public virtual async Task<GeneralResponse> Edit(TEdit entityEdit)
        {
            // Id.Value throws when Id is null. RegisterAndUpdateAsync routes that case away, but
            // direct callers must supply an Id.
            var editId = entityEdit.Id.Value;
            // A tracked query, so the mapped changes are saved. An id that belongs to another
            // account yields NotFound.
            var entity = await _repo.GetAll(a => a.Id == editId && a.AccountId == _iCurrentUser.AccountId).SingleOrDefaultAsync();
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage("NotFound");
            }
            // Maps onto the loaded instance in place. LogRowEdit runs afterwards, so its last-edit
            // stamps replace anything the map wrote to those fields.
            var returnSave = _mapper.Map<TEdit, T>(entityEdit, entity);
            LogRowEdit(ref returnSave);
            _repo.Update(returnSave);
            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public virtual async Task<GeneralResponse> DeleteById(int id)
        {
            var entity = await _repo.GetAll(a => a.Id == id && a.AccountId == _iCurrentUser.AccountId).SingleOrDefaultAsync();
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage("NotFound");
            }
            _repo.Delete(entity);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Runs one query per id. Ids that are missing or belong to another account are skipped
        /// silently, and the method returns success even if none matched.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects)
        {
            var entitys = new List<T>();
            foreach (var id in arrayObjects)
            {
                var entity = await _repo.GetAll(a => a.Id == id && a.AccountId == _iCurrentUser.AccountId).SingleOrDefaultAsync();
                if (entity != null)
                {
                    entity.IsDeleted = true;
                    LogRowEdit(ref entity);
                    entitys.Add(entity);
                }
            }
            // The save runs only when something matched, so an empty array or no matches writes
            // nothing.
            if (entitys.Any())
            {
                _repo.UpdateRange(entitys);
                await _repo.SaveAllAsync();
            }
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Same per-id lookup as DeleteRangeSoft, but removes the rows instead of flagging them.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteRange(int[] arrayObjects)
        {
            var entitys = new List<T>();
            foreach (var id in arrayObjects)
            {
                var entity = await _repo.GetAll(a => a.Id == id && a.AccountId == _iCurrentUser.AccountId).SingleOrDefaultAsync();
                if (entity != null)
                {
                    entitys.Add(entity);
                }
            }
            if (entitys.Any())
            {
                _repo.DeleteRange(entitys);
                await _repo.SaveAllAsync();
            }
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Unlike DeleteRangeSoft, a missing id returns NotFound. A match is flagged IsDeleted and
        /// restamped rather than removed.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteSoftById(int id)
        {
            var entity = await _repo.GetAll(a => a.Id == id && a.AccountId == _iCurrentUser.AccountId).SingleOrDefaultAsync();
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage("NotFound");
            }
            entity.IsDeleted = true;
            LogRowEdit(ref entity);
            _repo.Update(entity);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Empty hook that leaves the query unchanged. Subclasses override it to apply FilterValue
        /// to the field named by FilterType.
        /// </summary>
        public virtual void Filter(ref IQueryable<T> entities, TPagination paginationParam) {}

        /// <summary>
        /// Sorts by the property named in FilterType; there is no separate sort-field parameter.
        /// SortType "asc" selects OrderBy, and any other non-empty value selects OrderByDescending.
        /// For example, FilterType "CreationTime" with SortType "desc" becomes
        /// entities.OrderByDescending(x =&gt; x.CreationTime).
        /// </summary>
        public virtual void Sort(ref IQueryable<T> entities, TPagination paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var param = Expression.Parameter(typeof(T), "x");
                // Throws ArgumentException when FilterType is not a property or field of T.
                var property = Expression.PropertyOrField(param, paginationParam.FilterType);

                var lambda = Expression.Lambda(property, param);

                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";

                // Queryable declares OrderBy overloads with and without an IComparer. Requiring
                // exactly two parameters picks the overload without one. MakeGenericMethod closes
                // it over T and the property's own type, so value-type keys need no conversion.
                var orderByMethod = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder).Single(m => m.GetParameters().Length == 2).MakeGenericMethod(typeof(T), property.Type);

                entities = (IQueryable<T>)orderByMethod.Invoke(null, new object[] { entities, lambda });
            }
        }
        /// <summary>
        /// Sets creator and last-modifier fields to the same user, time and IP. AccountId.Value
        /// throws when the current user has no account.
        /// </summary>
        protected void LogRowRegister(ref T entity)
        {
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = entity.CreationTime = _iClockService.Now;
            entity.LastModifierId = entity.CreatorId = _iCurrentUser.Id;
            entity.AccountId = _iCurrentUser.AccountId.Value;
        }

        /// <summary>
        /// Touches only the last-edit fields, so the creation stamps stay as they were.
        /// </summary>
        protected void LogRowEdit(ref T entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;
        }

        public void LogAccount(ref IQueryable<T> entities)
        {
        }
    }
}
