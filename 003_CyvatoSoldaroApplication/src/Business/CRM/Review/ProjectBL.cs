/*
 * Serves projects through the shared EntitiesBusinessCommon pipeline and overrides only the
 * drop-down list and the filter step. The constructor hands the project repository from the unit
 * of work to the base, whose _repo and response service are used here. Filter narrows a query
 * passed by reference, so any later sort and paging run on the narrowed query.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Core.Common.Dto;
using Cyvato.Soldaro.Application.Dtos;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using System.Linq.Expressions;
using static Cyvato.Soldaro.Core.Common.Helper.Enums;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class ProjectBL : EntitiesBusinessCommon<Project,
        ProjectDto, EditProjectDto, ProjectParam>,
        IProjectBL
    {
      
        public ProjectBL(ICommonUOW commonUOW,
            IMapper mapper,
            ICurrentUser accssor,
         ILogCustom logger,
        IStringLocalizerCustom localizer,
            global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
            : base(commonUOW.ProjectRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {

        }

        public async override Task<GeneralResponse> GetDropDown()
        {

            // Unlike Filter, where IsActive is optional, the drop-down always leaves out inactive
            // and deleted projects.
            var entites = await _repo.GetAllAsync(at => at.IsActive
           && at.IsDeleted == false);

            // Each project is reduced to its id and its English and Arabic names.
            var BaseMainList = entites.Select(at => new BaseMainListDto
            {
                Id = at.Id,
                NameEn = at.NameEn,
                NameAR = at.NameAr
            }).ToList();
            return _iGeneralResponseMessageService.SuccessMessage(BaseMainList, "", (short)ERequestErrorStatuCode.Status200OK);
        }
        #region Filter 
        public override void Filter(ref IQueryable<Project> entities, ProjectParam paginationParam)
        {
            // Seeding the LinqKit builder with true means a parameter object with nothing set adds
            // no conditions, and every row of the incoming query passes.
            var predicate = PredicateBuilder.New<Project>(true);
            // Text filters are substring matches. They are skipped when null or empty, so an empty
            // string never narrows the result.
            if (!string.IsNullOrEmpty(paginationParam.NameAr))
                predicate = predicate.And(a => a.NameAr.Contains(paginationParam.NameAr));
            if (!string.IsNullOrEmpty(paginationParam.NameEn))
                predicate = predicate.And(a => a.NameEn.Contains(paginationParam.NameEn));
            if (!string.IsNullOrEmpty(paginationParam.DescriptionEn))
                predicate = predicate.And(a => a.DescriptionEn.Contains(paginationParam.DescriptionEn));
            if (!string.IsNullOrEmpty(paginationParam.DescriptionAr))
                predicate = predicate.And(a => a.DescriptionAr.Contains(paginationParam.DescriptionAr));
            // IsActive is nullable, and null keeps both active and inactive projects.
            if(paginationParam.IsActive is not null  )
                predicate = predicate.And(a => a.IsActive == paginationParam.IsActive);
            // With only StartDate, the filter keeps projects starting on or after it. With both
            // dates, a project must start on or after StartDate and end on or before EndDate, so
            // it lies wholly inside the range. With only EndDate, it keeps projects ending on or
            // before it.
            if (paginationParam.StartDate is not null)
            {
                if (paginationParam.EndDate is null)
                {

                    predicate = predicate.And(a =>a.StartDate >= paginationParam.StartDate);
                }
                else
                {
                    predicate = predicate.And(a => a.StartDate >= paginationParam.StartDate
                        && a.EndDate <= paginationParam.EndDate);
                }
                  
            }
            else if(paginationParam.EndDate is not null)
                     predicate = predicate.And(a => a.EndDate <= paginationParam.EndDate);

            // Reassigning through ref replaces the caller's query, which is why Filter returns
            // nothing.
            entities = entities.Where(predicate);
        }
        #endregion Filter
    }

}
