/*
 * Provides generic branch-scoped create, read, update and delete services for any entity derived
 * from BaseEntityBranch, using AutoMapper to convert between entities, list DTOs and edit models.
 * Every query and lookup is limited to rows whose BranchId is among the current user's branch IDs,
 * and the listing queries also hide rows marked IsDeleted. Listing runs the query through the
 * overridable Filter and Sort hooks before projecting and paging it. Writes stamp audit fields
 * through LogRowRegister or LogRowEdit and then commit through the repository's save call, and
 * each result is wrapped by the general response message service.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Core.Common.Dto;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.MultiVendor;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    public class EntitiesBranchBusinessCommon<T, TDtoGet, TEdit, TPagination> : IEntitiesBranchBusinessCommon<T, TDtoGet, TEdit, TPagination>
    where T : BaseEntityBranch
    where TDtoGet : class
    where TEdit : IBaseIdNullable
    where TPagination : IPaginationParam
    {

        /// <summary>
        /// Shared with subclasses: the repository supplies the queries, the current user supplies
        /// branch scope, IP address and user ID for auditing, and the clock service supplies
        /// timestamps.
        /// </summary>
        protected readonly IRepositoryApp<T> _repo;
        protected readonly IMapper _mapper;
        protected readonly ICurrentUser _iCurrentUser;
        protected readonly ILogCustom _logger;
        protected readonly IStringLocalizerCustom _localizer;
        protected readonly Application.IBusiness.Common.IGeneralResponseMessageService _iGeneralResponseMessageService;
        protected readonly IClockService _iClockService;
        public EntitiesBranchBusinessCommon(IRepositoryApp<T> Repo, IMapper mapper, ICurrentUser ICurrentUser, ILogCustom logger, IStringLocalizerCustom localizer, Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
        {
            _repo = Repo;
            _mapper = mapper;
            _iCurrentUser = ICurrentUser;
            _logger = logger;
            _localizer = localizer;
            _iGeneralResponseMessageService = iRepositoryMessage;
            _iClockService = iClockService;
        }
        public virtual async Task<GeneralResponsePagination> Get(TPagination paginationParam)
        {

            // Filter always runs here, whereas GetAll runs it only when a filter type and value
            // are both supplied. Sort runs after Filter so that the ordering applies to the
            // filtered set before paging.
            var entities = _repo.GetAll(n => _iCurrentUser.BranchId.Contains(n.BranchId) && n.IsDeleted != true).AsNoTracking();
            Filter(ref entities, paginationParam);
            //Finally
            Sort(ref entities, paginationParam);

            // Projection to TDtoGet happens inside the query, so only the mapped columns are read
            // before PagedList applies PageNumber and PageSize.
            var entitiesToReturn = await PagedList<TDtoGet>.CreateAsync(_mapper.ProjectTo<TDtoGet>(entities), paginationParam.PageNumber, paginationParam.PageSize);

            return _iGeneralResponseMessageService.SuccessMessagePagination(entitiesToReturn, entitiesToReturn.TotalItems);
        }

        public virtual async Task<GeneralResponse> GetAll(TPagination paginationParam)
        {

            // Unlike Get, this query is tracked and is never paged, so all matching rows are
            // returned.
            var entities = _repo.GetAll(n => _iCurrentUser.BranchId.Contains(n.BranchId) && n.IsDeleted != true);
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                Filter(ref entities, paginationParam);
            }

            // Fixed oldest-first order by CreationTime; the Sort hook and any sort fields in the
            // parameters are not used here.
            entities = entities.OrderBy(a => a.CreationTime);

            var Dto = await _mapper.ProjectTo<TDtoGet>(entities).ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(Dto);

        }


        /// <summary>
        /// Returns the same BaseListDto projection as GetAllList over the same branch and
        /// not-deleted filter.
        /// </summary>
        public virtual async Task<GeneralResponse> GetDropDown()
        {
            var entities = _repo.GetAll(n => _iCurrentUser.BranchId.Contains(n.BranchId) && n.IsDeleted != true).AsNoTracking();

            var Dto = await _mapper.ProjectTo<BaseListDto>(entities).ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(Dto);
        }

        public virtual async Task<GeneralResponse> GetAllList()
        {
            var entities = _repo.GetAll(n => _iCurrentUser.BranchId.Contains(n.BranchId) && n.IsDeleted != true).AsNoTracking();

            var Dto = await _mapper.ProjectTo<BaseListDto>(entities).ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(Dto);
        }

        public virtual async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // This lookup filters only by ID and branch, without the IsDeleted condition used by
            // the listing queries, and returns a "NotFound" error when no row matches.
            var entities = _repo.GetAll(a => a.Id == id && _iCurrentUser.BranchId.Contains(a.BranchId)).AsNoTracking();

            var Dto = await _mapper.ProjectTo<TEdit>(entities).FirstOrDefaultAsync();

            if (Dto == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage("NotFound");
            }

            return _iGeneralResponseMessageService.SuccessMessage(Dto);
        }

        public virtual async Task<GeneralResponse> Register(TEdit TRegister)
        {
            // The edit model is mapped to a new entity, and then LogRowRegister sets the audit
            // fields and BranchId before the entity is added and saved.
            var entity = _mapper.Map<T>(TRegister);
            LogRowRegister(ref entity);
            _repo.Add(entity);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Synchronous twin of Register, saving through SaveAll instead of SaveAllAsync.
        /// </summary>
        public virtual GeneralResponse RegisterNoAsync(TEdit TRegister)
        {
            var entity = _mapper.Map<T>(TRegister);
            LogRowRegister(ref entity);
            _repo.Add(entity);
            _repo.SaveAll();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        public virtual async Task<GeneralResponse> RegisterAndUpdateAsync(TEdit TRegister)
        {

            // An ID of null or 0 means a new record, for example Id 0 goes to Register and Id 5
            // goes to Edit.
            if (TRegister.Id == 0 || TRegister.Id == null)
            {
                return await Register(TRegister);
            }
            else
            {
                return await Edit(TRegister);
            }
        }

        public virtual async Task<GeneralResponse> Edit(TEdit entityEdit)
        {
            // Id.Value throws when Id is null, so callers must supply an ID;
            // RegisterAndUpdateAsync only routes here when the ID is non-null and non-zero.
            var id = entityEdit.Id.Value;
            var entity = await _repo.SingleOrDefaultAsync(a => a.Id == id && _iCurrentUser.BranchId.Contains(a.BranchId));
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage("NotFound");
            }

            // Maps the edit model onto the loaded entity in place, then refreshes only the
            // last-edit audit fields, so the creation fields and BranchId stay as they were unless
            // the mapping overwrites them.
            _mapper.Map(entityEdit, entity);
            LogRowEdit(ref entity);
            _repo.Update(entity);

            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public virtual async Task<GeneralResponse> DeleteById(int id)
        {
            // Hard delete: the row is removed via the repository, not flagged. A missing row or
            // one outside the user's branches yields "NotFound".
            var entityInDb = await _repo.SingleOrDefaultAsync(a => a.Id == id && _iCurrentUser.BranchId.Contains(a.BranchId));
            if (entityInDb == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage("NotFound");
            }

            _repo.Delete(entityInDb);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public virtual async Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects)
        {
            var listToDeleted = new List<T>();
            // Each ID costs one lookup. IDs that are missing or belong to another branch are
            // skipped silently, and the method reports success even when nothing was flagged.
            foreach (var id in arrayObjects)
            {
                var b = await _repo.SingleOrDefaultAsync(a => a.Id == id && _iCurrentUser.BranchId.Contains(a.BranchId));
                if (b != null)
                {
                    b.IsDeleted = true;
                    LogRowEdit(ref b);
                    listToDeleted.Add(b);
                }
            }

            // Skips the update and save calls entirely when no IDs matched.
            if (listToDeleted.Any())
            {
                _repo.UpdateRange(listToDeleted);
                await _repo.SaveAllAsync();
            }

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public virtual async Task<GeneralResponse> DeleteRange(int[] arrayObjects)
        {
            var listToDeleted = new List<T>();
            // Same lookup loop as DeleteRangeSoft, but the matched rows are removed rather than
            // flagged and receive no audit stamp.
            foreach (var id in arrayObjects)
            {
                var b = await _repo.SingleOrDefaultAsync(a => a.Id == id && _iCurrentUser.BranchId.Contains(a.BranchId));
                if (b != null)
                {
                    listToDeleted.Add(b);
                }
            }

            if (listToDeleted.Any())
            {
                _repo.DeleteRange(listToDeleted);
                await _repo.SaveAllAsync();
            }

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public virtual async Task<GeneralResponse> DeleteSoftById(int id)
        {
            var entityInDb = await _repo.SingleOrDefaultAsync(a => a.Id == id && _iCurrentUser.BranchId.Contains(a.BranchId));
            if (entityInDb == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage("NotFound");
            }
            // Soft delete flags the row and stamps it as an edit, so LastModificationTime and
            // LastModifierId record who deleted it.
            entityInDb.IsDeleted = true;
            LogRowEdit(ref entityInDb);
            _repo.Update(entityInDb);
            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }
        /// <summary>
        /// Empty hook, invoked by Get and GetAll; as written it leaves the query unchanged.
        /// </summary>
        public virtual void Filter(ref IQueryable<T> entities, TPagination paginationParam)
        {
        }

        public virtual void Sort(ref IQueryable<T> entities, TPagination paginationParam)
        {
            // FilterType is used as the name of the sort property. With FilterType "Name" and
            // SortType "asc", this builds x => x.Name and invokes Queryable.OrderBy<T, string>.
            // Any SortType other than exactly "asc" sorts descending.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(T), "x");
                // PropertyOrField throws ArgumentException when T has no member with that name, so
                // FilterType must name a property or field of the entity.
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(property, parameter);

                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Queryable's OrderBy and OrderByDescending each have a two-parameter overload and
                // a three-parameter overload that takes a comparer. Filtering on two parameters
                // leaves exactly one overload for Single.
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2).Single().MakeGenericMethod(typeof(T), property.Type);

                entities = (IQueryable<T>)method.Invoke(null, new object[] { entities, lambda })!;
            }
            else
            {
                // Without both a FilterType and a SortType, the default is newest-modified first.
                entities = entities.OrderByDescending(a => a.LastModificationTime);
            }
        }

        protected void LogRowRegister(ref T entity)
        {
            // Creation and last-edit fields get identical values, so a new row looks as if it were
            // last edited at creation by the same user from the same IP address.
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
            entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
            // A new row is assigned to the first of the user's branches; if the user has no
            // branches, FirstOrDefault yields the default value.
            entity.BranchId = _iCurrentUser.BranchId.FirstOrDefault();
        }

        /// <summary>
        /// Touches only the last-edit fields; the creation fields and BranchId are left alone.
        /// </summary>
        protected void LogRowEdit(ref T entity)
        {
            entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;
        }
        /// <summary>
        /// Empty method that leaves the query unchanged.
        /// </summary>
        public void LogAccount(ref IQueryable<T> entities)
        {
        }
    }
}
