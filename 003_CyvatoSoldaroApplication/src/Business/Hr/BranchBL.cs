/*
 * Provides branch queries on top of the generic EntitiesBusinessCommon base, which receives
 * BranchRepo as _repo together with the mapper, localizer and response service. Get and Filter
 * narrow the list to rows not marked IsDeleted and to the Name, ApiId and Id in BranchParam, while
 * GetByIdAsync and Branchs read straight from the repository. Results are projected to DTOs or to
 * Id/Name pairs.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Application.Common.Pagination;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Hr;

public class BranchBL : EntitiesBusinessCommon<Branch, BranchDto, EditBranchDto, BranchParam>,
     IBranchBL
{
    private readonly ICommonUOW _commonUOW;
    public BranchBL(ICommonUOW commonUOW, IMapper mapper,
         ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer,
          IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
         : base(commonUOW.BranchRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
    {
        _commonUOW = commonUOW;
    }

    public override async Task<GeneralResponsePagination> Get(BranchParam paginationParam)
    {
        // The query excludes soft-deleted rows and includes the Creator and LastModifier
        // navigations.
        IQueryable<Branch> entities = _repo.GetAll(a => !a.IsDeleted,
             p=>p.Creator!, m=>m.LastModifier!);
        Filter(ref entities, paginationParam);
        Sort(ref entities, paginationParam);

        // Paging runs after Filter and Sort, so TotalItems counts the filtered rows rather than
        // the whole table.
        var entitiesMapper = await PagedList<BranchDto>
                .CreateAsync(_mapper.ProjectTo<BranchDto>(entities),
                    paginationParam.PageNumber, paginationParam.PageSize);

        return _iGeneralResponseMessageService.SuccessMessagePagination(entitiesMapper,
             entitiesMapper.TotalItems, "DataFound");
    }

    public override async Task<GeneralResponse> GetByIdAsync(int id)
    {

        // AsNoTracking suits this read-only lookup; an Id with no matching row yields a localized
        // 400 error.
        var entities = _repo.GetAll(a => a.Id == id,
             p => p.Creator!, m => m.LastModifier!).AsNoTracking();
        var entity = await _mapper.ProjectTo<BranchDto>(entities).FirstOrDefaultAsync();
        if (entity == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }
        return _iGeneralResponseMessageService.SuccessMessage(entity, "");
    }

    public override void Filter(ref IQueryable<Branch> entities, BranchParam paginationParam)
    {
        // Conditions combine with AND; blank or whitespace-only Name and ApiId are ignored, Name
        // and ApiId match as substrings, and Id must match exactly. Example: Name "Ma" with no Id
        // keeps non-deleted branches whose name contains "Ma".
        ExpressionStarter<Branch> pre = PredicateBuilder.New<Branch>(true);
        pre.And(task => !task.IsDeleted);

        if (!string.IsNullOrWhiteSpace(paginationParam.Name))
            pre.And(task => task.Name.Contains(paginationParam.Name));

        if (!string.IsNullOrWhiteSpace(paginationParam.ApiId))
            pre.And(task => task.ApiId.Contains(paginationParam.ApiId));

        if (paginationParam.Id.HasValue)
            pre.And(task => task.Id == paginationParam.Id.Value);
        


        entities = entities.Where(pre);
    }
     
    public async Task<GeneralResponse> Branchs()
    {
        // Returns only Id and Name for non-deleted branches, unpaged and unsorted.
        var entity = await _commonUOW.BranchRepo.GetAll(a => !a.IsDeleted).
           Select(a => new { a.Id, a.Name }).ToListAsync();
        return _iGeneralResponseMessageService.SuccessMessage(entity, "");
    }
}
