/*
 * Narrows a query of client review action records by optional Arabic name, English name and active
 * flag. Filter ANDs each supplied criterion into one predicate and hands the narrowed query back
 * through its ref parameter, while the remaining behaviour comes from the generic base class built
 * from the injected services.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using System;
using System.Linq;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class ClientReviewActionDoingBL : EntitiesBusinessCommon<
    ClientReviewActionDoing,
    ClientReviewActionDoingGetDto,
    ClientReviewActionDoingEditDto,
    ClientReviewActionDoingParam>,
    IClientReviewActionDoingBL
    {
        public ClientReviewActionDoingBL(
        IRepositoryApp<ClientReviewActionDoing> Repo,
        IMapper mapper,
        ICurrentUser accssor,
        ILogCustom logger,
        IStringLocalizerCustom localizer,
        IGeneralResponseMessageService iRepositoryMessage,
        IClockService iClockService
    ) : base(Repo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService) { }

        public override void Filter(ref IQueryable<ClientReviewActionDoing> entities, ClientReviewActionDoingParam paginationParam)
        {
            // Seeding with true means a parameter object with no criteria keeps every row, and
            // each And only narrows it.
            var predicate = PredicateBuilder.New<ClientReviewActionDoing>(true);

            if (!string.IsNullOrEmpty(paginationParam.NameAr))
            {
                // Matches any name containing the text; null or empty input is skipped by the
                // guard.
                predicate = predicate.And(action => action.NameAr.Contains(paginationParam.NameAr));
            }

            if (!string.IsNullOrEmpty(paginationParam.NameEn))
            {
                predicate = predicate.And(action => action.NameEn.Contains(paginationParam.NameEn));
            }

            // A null flag returns both active and inactive rows.
            if (paginationParam.IsActive.HasValue)
            {
                predicate = predicate.And(action => action.IsActive == paginationParam.IsActive.Value);
            }

            // Reassigning through ref is what makes the filter reach the caller.
            entities = entities.Where(predicate);
        }
    }
}
