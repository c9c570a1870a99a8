/*
 * Serves fiscal position records through a generic entity business base: a paged list, a single
 * record with its branch links, an edit that replaces those links, and a short id and name list.
 * Most reads go through the repository taken from the unit of work. The single lookup and the
 * removal of branch links go through the database context instead. Listing runs Filter, then Sort,
 * before paging a projected query.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using System;
using System.Linq;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public class FiscalPositionBL : EntitiesBusinessCommon<FiscalPosition, FiscalPositionDto, EditFiscalPositionDto, FiscalPositionParam>, IFiscalPositionBL
    {
        private readonly ICommonUOW _commonUOW;
        /// <summary>
        /// Used where the repository is not: loading nested branch data and querying the branch
        /// position table directly.
        /// </summary>
        private readonly AppDbContext _db;

        public FiscalPositionBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, Core.Interfaces.Common.IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, AppDbContext db)
            : base(commonUOW.FiscalPositionRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _db = db;
        }

        public override async Task<GeneralResponsePagination> Get(FiscalPositionParam paginationParam)
        {
            // Eager-loads creator, last modifier and branch links, and leaves out soft-deleted
            // rows.
            var query = _repo.GetAll(a => !a.IsDeleted, p => p.Creator, m => m.LastModifier,  b => b.BranchPositions);
            Filter(ref query, paginationParam);
            Sort(ref query, paginationParam);

            // The query is projected to DTOs before paging, so paging works on the projection; the
            // page's total item count goes into the response.
            var data = await PagedList<FiscalPositionDto>.CreateAsync(_mapper.ProjectTo<FiscalPositionDto>(query), 
                paginationParam.PageNumber,
                paginationParam.PageSize);

            return _iGeneralResponseMessageService.SuccessMessagePagination(data, data.TotalItems, "DataFound", StatusCodes.Status200OK);
        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // ThenInclude loads the Branch behind each link, so the DTO can carry branch details
            // and not just ids.
            var entity = await _db.FiscalPositions
                .Where(i => i.Id == id)
                .Include(i => i.BranchPositions)
                    .ThenInclude(b => b.Branch)
                .Include(m => m.LastModifier)
                .Include(p => p.Creator)
                .FirstOrDefaultAsync();
            var entityDto = _mapper.Map<FiscalPositionDto>(entity);
            // A missing id gives a null entity, which AutoMapper maps to a null DTO; the caller
            // then gets a 400 with the localized not-found text.
            if (entityDto == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);

            }
            return _iGeneralResponseMessageService.SuccessMessage(entityDto, "", StatusCodes.Status200OK);
        }

        public override async Task<GeneralResponse> Edit(int id, EditFiscalPositionDto entityEdit)
        {
            var fiscalPosition = await _repo.GetByIdAsync(id);
            if (fiscalPosition == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest);

            // Maps onto the loaded instance instead of creating a new one, so entity and
            // fiscalPosition are the same object.
            var entity = _mapper.Map(entityEdit, fiscalPosition);


            if (fiscalPosition != null)
            {
                if (entityEdit != null)
                {
                    var editDto = entityEdit as EditFiscalPositionDto;
                    // Every stored link for this position is marked for removal, and the list
                    // below is built fresh from the DTO, so the edit replaces the links rather
                    // than merging them.
                    var branchPositionsToRemove = _db.BranchPositions.Where(bp => bp.FiscalPositionId == fiscalPosition.Id).ToList();
                    _db.BranchPositions.RemoveRange(branchPositionsToRemove);

                    // Each DTO entry becomes one new link row, so a branch listed twice gives two
                    // rows.
                    fiscalPosition.BranchPositions = editDto.BranchPositions.Select(bpDto => new BranchPositions
                    {
                        BranchId = bpDto.BranchId,
                        FiscalPositionId = fiscalPosition.Id
                    }).ToList();
                }
            }


            LogRowEdit(ref entity);
            _repo.Update(entity);
            await _repo.SaveAllAsync(false);
            return _iGeneralResponseMessageService.SuccessMessage(null, "", StatusCodes.Status200OK);
        }

        public override void Filter(ref IQueryable<FiscalPosition> entities, FiscalPositionParam paginationParam)
        {

            // Starts from a predicate that is true, so with no filters set only the not-deleted
            // condition applies; each And changes the starter in place. For example, Name "ac"
            // with Sequence 3 keeps non-deleted rows whose Name contains "ac" and whose Sequence
            // is 3.
            var predicate = PredicateBuilder.New<FiscalPosition>(true);
            predicate.And(task => !task.IsDeleted);
            if (!string.IsNullOrWhiteSpace(paginationParam.Name))
            {
                // Name and ApiId match on substrings, while Sequence and Id need exact values.
                predicate.And(task => task.Name.Contains(paginationParam.Name));
            }

            if (!string.IsNullOrWhiteSpace(paginationParam.ApiId))
            {
                predicate.And(task => task.ApiId.Contains(paginationParam.ApiId));
            }

            if (paginationParam.Sequence.HasValue)
            {
                predicate.And(task => task.Sequence == paginationParam.Sequence.Value);
            }

            if (paginationParam.Id.HasValue)
            {
                predicate.And(task => task.Id == paginationParam.Id.Value);
            }
            entities = entities.Where(predicate);
        }


        public async Task<GeneralResponse> FiscalPositions()
        {
            // Returns only id and name pairs for non-deleted records, unpaged.
            var entities = await _commonUOW.FiscalPositionRepo.GetAll(a => !a.IsDeleted).Select(a => new { Id = a.Id, Name = a.Name }).ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(entities, "", StatusCodes.Status200OK);
        }




    }
}
