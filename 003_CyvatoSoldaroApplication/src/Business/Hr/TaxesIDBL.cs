/*
 * Manages tax definitions and the branches each tax is linked to. Paged listing and the base
 * filter and sort run against the repository, while single lookup and edit go straight to the
 * database context so that the branch links can be loaded and replaced. An edit maps the incoming
 * DTO onto the stored tax, deletes its existing branch links and attaches new ones, then saves
 * everything in one call. A separate list returns the id and name of each non-deleted tax.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Business.Lookup;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Cyvato.Soldaro.Application.Business.Hr
{
    public class TaxesIDBL : EntitiesBusinessCommon<TaxesID, TaxesIDDto, EditTaxesIDDto, TaxesIDParam>, ITaxesIDBL
    {
        private readonly ICommonUOW _commonUOW;
        /// <summary>
        /// Used directly for queries on taxes and branch links.
        /// </summary>
        private readonly AppDbContext _db;
        public TaxesIDBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, AppDbContext db) : base(commonUOW.TaxesIDRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _db = db;
        }
        public override async Task<GeneralResponsePagination> Get(TaxesIDParam paginationParam)
        {
            // Loads non-deleted taxes with their branch links and audit users, then applies this
            // class's filter and the base sort before paging.
            var entities = _repo.GetAll(a => !a.IsDeleted,
                                           b => b.BranchTaxes,
                                           p => p.Creator,
                                           m => m.LastModifier,
                                           b => b.BranchTaxes);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);

            // Projection to the DTO and paging run on the database query, using the requested page
            // number and size.
            var paginationResult = await PagedList<TaxesIDDto>.CreateAsync(_mapper.ProjectTo<TaxesIDDto>(entities), paginationParam.PageNumber, paginationParam.PageSize);

            return _iGeneralResponseMessageService.SuccessMessagePagination(paginationResult, paginationResult.TotalItems, "DataFound");
        }
        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            // Branch links are loaded together with each linked branch, so the DTO can show branch
            // details alongside the audit users.
            var entity = await _db.TaxesIDs.Where(i => i.Id == id).Include(i => i.BranchTaxes).Include(m => m.LastModifier).Include(p => p.Creator).Include(i => i.BranchTaxes).ThenInclude(t => t.Branch).FirstOrDefaultAsync();
            var result = _mapper.Map<TaxesIDDto>(entity);
            // When no tax has this id, the mapped result is null and a 400 "notfound" error is
            // returned instead of data.
            if (result == null) { return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest); }
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }
        public override async Task<GeneralResponse> Edit(int id, EditTaxesIDDto entityEdit)
        {
            var entity = await _repo.GetByIdAsync(id);
            if (entity == null) { return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], StatusCodes.Status400BadRequest); }

            // AutoMapper copies the edit DTO's values onto the tracked entity, so the later update
            // saves those changes.
            TaxesID mapped = _mapper.Map(entityEdit, entity);
            TaxesID tax;
            if (entity != null)
            {
                tax = entity;
                if (entityEdit != null)
                {
                    EditTaxesIDDto editTax = entityEdit;
                    // Every existing link for this tax is marked for deletion and replaced by one
                    // new link per branch in the DTO, so the saved set matches the request
                    // exactly. For example, a DTO listing branches 3 and 5 leaves exactly two
                    // links, each pointing at this tax's id.
                    List<BranchTaxes> bransTaxes = _db.BranchTaxes.Where(bp => bp.TaxesIDId == tax.Id).ToList();
                    _db.BranchTaxes.RemoveRange(bransTaxes);

                    tax.BranchTaxes = editTax.BranchTaxes.Select(bpDto => new BranchTaxes()
                    {
                        BranchId = bpDto.BranchId,
                        TaxesIDId = tax.Id
                    }).ToList();
                }
            }

            // The base edit hook receives the mapped entity before it is updated; the link
            // removals and additions are saved together with it by SaveAllAsync.
            LogRowEdit(ref mapped);

            _repo.Update(mapped);

            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        public override void Filter(ref IQueryable<TaxesID> entities, TaxesIDParam paginationParam)
        {
            // Starts from true and ANDs each supplied condition, always excluding deleted rows;
            // text fields match on substring, while type, active flag and id must match exactly.
            var predicate = PredicateBuilder.New<TaxesID>(true);
            predicate = predicate.And(task => !task.IsDeleted);

            if (!string.IsNullOrWhiteSpace(paginationParam.Name)) { predicate = predicate.And(task => task.Name.Contains(paginationParam.Name)); }
            if (!string.IsNullOrWhiteSpace(paginationParam.ApiId)) { predicate = predicate.And(task => task.ApiId.Contains(paginationParam.ApiId)); }
            if (!string.IsNullOrWhiteSpace(paginationParam.LabelOnInvoices)) { predicate = predicate.And(task => task.LabelOnInvoices.Contains(paginationParam.LabelOnInvoices)); }
            if (paginationParam.Type.HasValue) { predicate = predicate.And(task => task.Type == paginationParam.Type.Value); }
            if (paginationParam.IsActive.HasValue) { predicate = predicate.And(task => task.IsActive == paginationParam.IsActive.Value); }
            if (paginationParam.Id.HasValue) { predicate = predicate.And(task => task.Id == paginationParam.Id.Value); }

            entities = entities.Where(predicate);
        }
        public async Task<GeneralResponse> TaxesIDs()
        {
            // Unlike the position-name list, inactive taxes are included; only deleted ones are
            // left out.
            var entities = await _commonUOW.TaxesIDRepo.GetAll(a => !a.IsDeleted).Select(a => new { a.Id, a.Name }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(entities);
        }

    }
}
