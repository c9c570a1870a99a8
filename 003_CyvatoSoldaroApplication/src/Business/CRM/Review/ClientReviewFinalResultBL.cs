/*
 * Supplies list filtering for client review final results on top of the shared entity business
 * base, which receives the repository, mapper, current user, logger, localizer, response-message
 * and clock services through the constructor. Only the query filter is customised here. Filter
 * builds an AND predicate from whichever criteria are set and narrows the caller's query in place
 * through its ref parameter.
 */
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.IBusiness.Common;
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class ClientReviewFinalResultBL : EntitiesBusinessCommon<ClientReviewFinalResult, ClientReviewFinalResultGetDto, ClientReviewFinalResultEditDto, ClientReviewFinalResultParam>, IClientReviewFinalResultBL
    {
        public ClientReviewFinalResultBL(IRepositoryApp<ClientReviewFinalResult> Repo, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : base(Repo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
        }

        public override void Filter(ref IQueryable<ClientReviewFinalResult> entities, ClientReviewFinalResultParam paginationParam)
        {
            // Seeding with true means the predicate matches every row when no criterion is
            // supplied; each And below only narrows it.
            ExpressionStarter<ClientReviewFinalResult> whereClause = PredicateBuilder.New<ClientReviewFinalResult>(true);

            if (!string.IsNullOrEmpty(paginationParam.NameAr))
            {
                whereClause = whereClause.And(result => result.NameAr.Contains(paginationParam.NameAr));
            }

            if (!string.IsNullOrEmpty(paginationParam.NameEn))
            {
                whereClause = whereClause.And(result => result.NameEn.Contains(paginationParam.NameEn));
            }

            if (!string.IsNullOrEmpty(paginationParam.Note))
            {
                whereClause = whereClause.And(result => result.Note.Contains(paginationParam.Note));
            }

            if (paginationParam.IsActive.HasValue)
            {
                whereClause = whereClause.And(result => result.IsActive == paginationParam.IsActive.Value);
            }

            if (paginationParam.ScoreFrom.HasValue)
            {
                // Together with the ScoreTo check, this keeps results whose score band lies inside
                // the requested range: with ScoreFrom 50 and ScoreTo 80, a band of 60–70 passes,
                // while a band of 40–70 fails the lower check.
                whereClause = whereClause.And(result => result.ScoreFrom >= paginationParam.ScoreFrom.Value);
            }

            if (paginationParam.ScoreTo.HasValue)
            {
                whereClause = whereClause.And(result => result.ScoreTo <= paginationParam.ScoreTo.Value);
            }

            if (!string.IsNullOrEmpty(paginationParam.Color))
            {
                whereClause = whereClause.And(result => result.Color.Contains(paginationParam.Color));
            }
            // Reassigning the ref parameter hands the narrowed query back to the caller; nothing
            // is executed here.
            entities = entities.Where(whereClause);
        }
    }
}
