/*
 * Handles client reviews of orders and the per-question answers inside them: paged lists, single
 * lookups, create and edit, and dashboard counts. List methods share one pipeline: a repository
 * query, then Filter, then Sort, then projection to a DTO, then paging through PagedList. Each
 * entity type has its own Filter and Sort overload. Register compares the client's price with the
 * invoice net of the linked order and, when asked, gives each answer a result status found from
 * its value. The counting methods run one database count per figure and return anonymous objects
 * for charts and summary cards.
 */
using Core.Common;
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    /// <summary>
    /// Business service for ClientReview records; the base class supplies _repo, _mapper,
    /// _iCurrentUser, _iClockService, _localizer and the response message service used throughout.
    /// </summary>
    public class ClientReviewBL : EntitiesBusinessCommon<ClientReview, ClientReviewGetDto, ClientReviewEditDto, ReviewParam>, IClientReviewBL
    {
        /// <summary>
        /// Used only by both Filter overloads, to test the "clientReview.viewByCreate" role.
        /// </summary>
        private readonly IRolePermission _iRolePermission;
        /// <summary>
        /// Unit of work that gives access to the answer, question, final result, action, invoice
        /// and order repositories.
        /// </summary>
        private readonly ICommonUOW _iCommonUOW;

        /// <summary>
        /// Passes the shared services to the base class and keeps the two extras this class needs.
        /// </summary>
        public ClientReviewBL(IRolePermission IRolePermission, IRepositoryApp<ClientReview> Repo, AutoMapper.IMapper mapper, ICommonUOW ICommonUOW, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) : base(Repo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _iRolePermission = IRolePermission;
            _iCommonUOW = ICommonUOW;
        }

        /// <summary>
        /// Paged list of reviews: Filter and Sort narrow and order the query, ProjectTo maps it to
        /// DTOs in SQL, and CreateAsync pages it.
        /// </summary>
        public override async Task<GeneralResponsePagination> Get(ReviewParam paginationParam)
        {
            // The answers navigation is requested here; ProjectTo still decides which columns the
            // DTO reads.
            IQueryable<ClientReview> entities = _repo.GetAll(a => a.ClientReviewAnswers);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            var entitiesGet = _mapper.ProjectTo<ClientReviewGetDto>(entities);

            // TotalItems from the paged list is sent as the overall count, so the client can page
            // beyond the current page.
            var pagenated = await PagedList<ClientReviewGetDto>.CreateAsync(entitiesGet, paginationParam.PageNumber, paginationParam.PageSize);


            return _iGeneralResponseMessageService.SuccessMessagePagination(pagenated, pagenated.TotalItems, "DataFound", SuccessCodes.Success);

        }

        /// <summary>
        /// Same pipeline as Get, but the query includes the order and projects to the price DTO for
        /// price comparison screens.
        /// </summary>
        public async Task<GeneralResponsePagination> ClientReviewPrice(ReviewParam paginationParam)
        {
            IQueryable<ClientReview> entities = _repo.GetAll(a => a.ClientReviewAnswers, o => o.Order);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            var entitiesGet = _mapper.ProjectTo<ClientReviewPriceGetDto>(entities);

            var pagenated = await PagedList<ClientReviewPriceGetDto>.CreateAsync(entitiesGet, paginationParam.PageNumber, paginationParam.PageSize);


            return _iGeneralResponseMessageService.SuccessMessagePagination(pagenated, pagenated.TotalItems, "DataFound", SuccessCodes.Success);

        }

        /// <summary>
        /// Paged list of single answers across reviews, using the ClientReviewAnswer overloads of
        /// Filter and Sort.
        /// </summary>
        public async Task<GeneralResponsePagination> GetQuestions(ReviewParam paginationParam)
        {
            // Deleted answers are dropped before any caller filter is added.
            IQueryable<ClientReviewAnswer> entities = _iCommonUOW.ClientReviewAnswerRepo.GetAll(a => !a.IsDeleted, a => a.StartStatus, s => s.EndStatus);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            // Hand-written projection reaching through the review to client, order team, creator
            // and modifier; status and action names are the Arabic ones, whatever the user's
            // language.
            var entitiesGet = entities.Select(a => new ClientReviewQuestionListDto
            {
                Id = a.Id,
                ClientId = a.ClientReview.ClientId,
                NameEn = a.ReviewQuestion.NameEn,
                NameAr = a.ReviewQuestion.NameAr,
                StartStatusName = a.StartStatus.NameAr,
                StartStatusColor = a.StartStatus.Color,
                EndStatusName = a.EndStatus.NameAr,
                EndStatusId = a.EndStatusId,
                EndStatusColor = a.EndStatus.Color,
                ClientReviewActionDoingId = a.ClientReviewActionDoingId,
                Note = a.Note,
                Value = a.Value,
                OrderId = a.ClientReview.OrderId,
                TeamName = a.ClientReview.Order.TeamCodeNavigation.TeamName,
                ClientReviewActionDoingName = a.ClientReviewActionDoing.NameAr,
                ClientPrice = a.ClientReview.ClientPrice,
                ClientName = a.ClientReview.Client.AgentName,
                Mobile = a.ClientReview.Client.Mobile,
                CreationTime = a.CreationTime.Value,
                LastModificationTime = a.LastModificationTime.Value,
                CreatorName = a.Creator.Name,
                LastModificationName = a.LastModifier.Name,
            });

            var pagenated = await PagedList<ClientReviewQuestionListDto>.CreateAsync(entitiesGet, paginationParam.PageNumber, paginationParam.PageSize);


            return _iGeneralResponseMessageService.SuccessMessagePagination(pagenated, pagenated.TotalItems, "DataFound", SuccessCodes.Success);
        }

        /// <summary>
        /// Orders answers by the member named in FilterType, in the direction given by SortType.
        /// Unlike the ClientReview overload, it has no default order when either value is empty, so
        /// paging then runs on unordered rows.
        /// </summary>
        public virtual void Sort(ref IQueryable<ClientReviewAnswer> entities, ReviewParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(ClientReviewAnswer), "x");
                // FilterType must be the exact name of a property or field of ClientReviewAnswer;
                // an unknown name makes Expression.PropertyOrField throw ArgumentException.
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(property, parameter);

                // Only the exact text "asc" sorts ascending; any other non-empty value sorts
                // descending.
                var methodOrder = paginationParam.SortType == "asc"
                    ? "OrderBy"
                    : "OrderByDescending";

                // Queryable.OrderBy and OrderByDescending each have a two-argument overload and a
                // three-argument one with a comparer; the filter on two parameters picks the plain
                // one, which is then closed over the entity type and the member's type. Example:
                // FilterType "Value", SortType "asc" gives entities.OrderBy(x => x.Value).
                var result = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder)
                                              .Single(m => m.GetParameters().Length == 2)
                                              .MakeGenericMethod(new Type[] { typeof(ClientReviewAnswer), property.Type })
                                              .Invoke(null, new object[] { entities, lambda });
                entities = (IQueryable<ClientReviewAnswer>)result;
            }
        }

        /// <summary>
        /// Creates a review from the DTO. With an order id it copies the invoice net as OrderPrice,
        /// flags the review when the prices agree, optionally scores the answers through GetType,
        /// saves, then flags the order as reviewed. Any exception becomes an error response with
        /// code 400.
        /// </summary>
        public override async Task<GeneralResponse> Register(ClientReviewEditDto TRegister)
        {
            // Example: ClientPrice 104 and OrderPrice 100 gives 99 <= 100, so IsReview is set;
            // ClientPrice 106 gives 101 > 100 and leaves it as mapped. The test is one-sided, so
            // any client price below the order price also passes.
            int tolerance = 5;
            try
            {
                var entity = _mapper.Map<ClientReview>(TRegister);

                if (TRegister.OrderId.HasValue)
                {
                    // Takes Net from the first invoice whose OrderCode equals the order id; with
                    // no invoice, FirstOrDefault gives the default value.
                    entity.OrderPrice = _iCommonUOW.InvoiceRepo.GetAll(a => a.OrderCode == TRegister.OrderId).Select(a => a.Net).FirstOrDefault();

                    // A null client price skips the check, leaving IsReview as the mapper set it.
                    if (entity.ClientPrice != null)
                    {
                        if ((entity.ClientPrice - tolerance) <= entity.OrderPrice)
                            entity.IsReview = true;
                    }
                }

                LogRowRegister(ref entity);
                // Only when IsCalc is set are answer statuses computed and audit fields stamped on
                // the answers; otherwise they are saved as mapped.
                if (TRegister.IsCalc)
                    entity.ClientReviewAnswers = await GetType(entity.ClientReviewAnswers.ToList());

                _repo.Add(entity);

                // The review is saved before the order is loaded, so an error in the order step
                // still returns an error response, yet the review stays stored.
                await _repo.SaveAllAsync(false);

                if (TRegister.OrderId.HasValue)
                {
                    // Looks up the order by OrderCode, not by primary key, and marks it reviewed
                    // in a second save through the unit of work.
                    var order = await _iCommonUOW.OrderRepo.GetByIdAsync(a => a.OrderCode == TRegister.OrderId);
                    order.IsReview = true;
                    await _iCommonUOW.SaveAllAsync();
                }

                return _iGeneralResponseMessageService.SuccessMessage(null);
            }
            catch (Exception ex)
            {
                // Only the exception message goes back, with status code 400.
                return _iGeneralResponseMessageService.ErrorMessage(ex.Message, 400);
            }

        }

        /// <summary>
        /// Fills in result statuses and audit fields for each answer in place and returns the same
        /// list. Each answer costs one or two database queries.
        /// </summary>
        public async Task<List<ClientReviewAnswer>> GetType(List<ClientReviewAnswer> review)
        {

            foreach (var clientReviewAnswer in review)
            {
                // Reads the question's AnswerType; star and radio answers are scored from their
                // number, text answers from whether they are empty, and other types keep their
                // statuses.
                var question = await _iCommonUOW.ReviewQuestionRepo.GetAll(a => !a.IsDeleted && a.Id == clientReviewAnswer.ReviewQuestionId).Select(a => a.AnswerType).FirstOrDefaultAsync();

                // Example: a star answer "4" with an active final result ranging 3 to 5 gets that
                // result's Id as both start and end status.
                if (question == AnswerType.star || question == AnswerType.radio)
                {
                    // An answer that is no number counts as 0, as an empty text answer does.
                    int.TryParse(clientReviewAnswer.Value, out var answerValue);
                    // Takes the first active, non-deleted final result whose ScoreFrom..ScoreTo
                    // range holds the value; there is no ordering, so when ranges overlap this
                    // code does not fix which one wins, and with no match the id is null.
                    var query = await _iCommonUOW.ClientReviewFinalResultRepo.GetAll(a => !a.IsDeleted
                         && a.IsActive && answerValue >= a.ScoreFrom
                        && answerValue <= a.ScoreTo).Select(a => (int?)a.Id).FirstOrDefaultAsync();

                    // Start and end status begin equal; later edits change only EndStatusId, so
                    // StartStatusId keeps the first score.
                    clientReviewAnswer.StartStatusId = clientReviewAnswer.EndStatusId = query;
                }

                if (question == AnswerType.text)
                {
                    // A text answer scores 10 when filled and 0 when empty, and then follows the
                    // same range lookup as numeric answers.
                    var answerValue = string.IsNullOrEmpty(clientReviewAnswer.Value) ? 0 : 10;
                    var query = await _iCommonUOW.ClientReviewFinalResultRepo.GetAll(a => !a.IsDeleted
                         && a.IsActive && answerValue >= a.ScoreFrom
                        && answerValue <= a.ScoreTo).Select(a => (int?)a.Id).FirstOrDefaultAsync();

                    clientReviewAnswer.StartStatusId = clientReviewAnswer.EndStatusId = query;

                }

                // Creation and modification share one clock reading, so a new answer shows both
                // times equal.
                clientReviewAnswer.CreationTime = clientReviewAnswer.LastModificationTime = _iClockService.Now;
                clientReviewAnswer.CreatorId = _iCurrentUser.Id;
                clientReviewAnswer.LastModifierId = _iCurrentUser.Id;
            }

            return review;

        }

        /// <summary>
        /// Edit updates a review, or creates one when the DTO carries no id.
        /// </summary>
        public override async Task<GeneralResponse> Edit(int id, ClientReviewEditDto entityEdit)
        {
            // A null or zero DTO id sends the call to Register; the route id is then ignored.
            if (entityEdit.Id == null || entityEdit.Id == 0)
            {
                return await Register(entityEdit);
            }

            // The row is loaded with its answers so the mapper can map onto the answers collection
            // of the tracked entity.
            ClientReview? entityFromDb = await _repo.SingleOrDefaultAsync(a => a.Id == id, d => d.ClientReviewAnswers);

            if (entityFromDb == null)
                return _iGeneralResponseMessageService.ErrorMessage("NotFound", ErrorCodes.ArgumentInvalid);

            // Maps onto the loaded instance rather than a new one, so fields the DTO does not map
            // keep their stored values.
            var entity = _mapper.Map<ClientReviewEditDto, ClientReview>(entityEdit, entityFromDb);

            // BusinessLogic
            LogRowEdit(ref entity);

            _repo.Update(entity);
            await _repo.SaveAllAsync(false);

            return _iGeneralResponseMessageService.SuccessMessage(null);
        }

        /// <summary>
        /// Edits one answer's end status, action, note and value; StartStatusId is left alone.
        /// </summary>
        public async Task<GeneralResponse> ClientReviewQuestionEdit(ClientReviewQuestionEditDto entityEdit)
        {
            ClientReviewAnswer? entityFromDb = await _iCommonUOW.ClientReviewAnswerRepo.SingleOrDefaultAsync(a => a.Id == entityEdit.Id);

            if (entityFromDb == null)
                return _iGeneralResponseMessageService.ErrorMessage("NotFound", ErrorCodes.ArgumentInvalid);

            // Values are copied one by one instead of through the mapper, so only these four
            // fields and the audit fields change.
            entityFromDb.ClientReviewActionDoingId = entityEdit.ClientReviewActionDoingId;
            entityFromDb.EndStatusId = entityEdit.EndStatusId;
            entityFromDb.Note = entityEdit.Note;
            entityFromDb.Value = entityEdit.Value;

            // BusinessLogic
            entityFromDb.LastModificationTime = _iClockService.Now;
            entityFromDb.LastModifierId = _iCurrentUser.Id;

            _iCommonUOW.ClientReviewAnswerRepo.Update(entityFromDb);
            await _repo.SaveAllAsync(false);
            return _iGeneralResponseMessageService.SuccessMessage(null);
        }

        /// <summary>
        /// The id here is an answer id, not a review id; returns the answer with its question
        /// settings, client, order and status details as an anonymous object.
        /// </summary>
        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            var entity = await _iCommonUOW.ClientReviewAnswerRepo.GetAll(a => a.Id == id).Select(a => new
            {
                id = a.Id,
                reviewQuestionId = a.ReviewQuestionId,
                questionName = a.ReviewQuestion.NameAr,
                isRequired = a.ReviewQuestion.IsRequired,
                questionType = a.ReviewQuestion.AnswerType.ToString(),
                value = a.Value,
                items = a.ReviewQuestion.Items,
                score = a.ReviewQuestion.Score,
                clientName = a.ClientReview.Client.AgentName,
                orderId = a.ClientReview.OrderId,
                a.Note,
                startStatusName = a.StartStatus.NameAr,
                endStatusName = a.EndStatus.NameAr,
                endStatusId = a.EndStatusId,
                startStatusColor = a.StartStatus.Color,
                endStatusColor = a.EndStatus.Color,

                clientReviewActionDoingId = a.ClientReviewActionDoingId,


            }).FirstOrDefaultAsync();

            if (entity == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], ErrorCodes.ArgumentInvalid);

            return _iGeneralResponseMessageService.SuccessMessage(entity);
        }

        /// <summary>
        /// Returns the mismatch action of a review and the name of the user who set it.
        /// </summary>
        public async Task<GeneralResponse> GetClientReviewActionMisMatch(int id)
        {
            var entity = await _repo.GetAll(a => a.Id == id).Select(a => new
            {
                a.Id,
                a.ActionMismatch,
                ActionMismatchUserName = a.ActionMismatchUser.Name,

            }).FirstOrDefaultAsync();

            if (entity == null)
                return _iGeneralResponseMessageService.ErrorMessage("NotFound", ErrorCodes.ArgumentInvalid);

            return _iGeneralResponseMessageService.SuccessMessage(entity);
        }

        /// <summary>
        /// Stores the mismatch action, records the editing user and IP, and marks the review as
        /// reviewed.
        /// </summary>
        public async Task<GeneralResponse> ClientReviewActionMisMatchEdit(ClientReviewActionMisMatch clientReviewActionMisMatch)
        {
            ClientReview? entityFromDb = await _repo.SingleOrDefaultAsync(a => a.Id == clientReviewActionMisMatch.Id);

            if (entityFromDb == null)
                return _iGeneralResponseMessageService.ErrorMessage("NotFound", ErrorCodes.ArgumentInvalid);

            entityFromDb.ActionMismatch = clientReviewActionMisMatch.ActionMismatch;
            entityFromDb.ActionMismatchUserId = _iCurrentUser.Id;
            entityFromDb.LastModifierId = _iCurrentUser.Id;
            // BusinessLogic
            entityFromDb.LastModificationTime = _iClockService.Now;
            entityFromDb.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
            // Saving any mismatch action counts as a review, so the review counts in
            // ClientReviewPriceCount go up afterwards.
            entityFromDb.IsReview = true;


            _repo.Update(entityFromDb);
            await _repo.SaveAllAsync(false);
            return _iGeneralResponseMessageService.SuccessMessage(null);
        }

        /// <summary>
        /// Gathers three lookup lists in one response: active final results, action types and
        /// active questions.
        /// </summary>
        public async Task<GeneralResponse> ClientReviewLookUp()
        {
            var clientReviewFinalResult = await _iCommonUOW.ClientReviewFinalResultRepo.GetAll(a => !a.IsDeleted && a.IsActive)
               .Select(a => new
               {
                   id = a.Id,
                   name = a.NameAr
               }).ToListAsync();

            var actionDoingResult = await _iCommonUOW.ClientReviewActionDoingRepo.GetAll(a => !a.IsDeleted).Select(a => new
            {
                id = a.Id,
                name = a.NameAr
            }).ToListAsync();

            // Questions come in their Sort order so a form can be built in display order.
            var clientReviewQuestion = await _iCommonUOW.ReviewQuestionRepo.GetAll(a => a.IsActive && !a.IsDeleted, a => a.ReviewAnswers).OrderBy(a => a.Sort).Select(a => new
            {
                id = a.Id,
                name = a.NameAr,
                sort = a.Sort,
                answerType = a.AnswerType.ToString(),
                point = a.Point,
                score = a.Score,
                items = a.Items,
                isRequired = a.IsRequired,
            }).ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(new { clientReviewQuestion, clientReviewFinalResult, actionDoingResult }, "", SuccessCodes.Success);
        }

        /// <summary>
        /// Summary counts of price agreement and review status over all non-deleted reviews.
        /// </summary>
        public async Task<GeneralResponse> ClientReviewPriceCount()
        {
            // This tolerance of 1 differs from the 5 used in Register and from the exact equality
            // of the PriceStatus filter.
            decimal tolerance = 1;

            var result = _repo.GetAll(a => !a.IsDeleted);

            var total = await result.CountAsync();

            // Reviews missing either price fall into neither match nor notMtach, so those two
            // counts can add up to less than total.
            var match = await result.Where(a => a.ClientPrice != null
            && a.OrderPrice != null && Math.Abs(a.ClientPrice.Value - a.OrderPrice.Value) <= tolerance).CountAsync();

            var notMtach = await result.Where(a => a.ClientPrice != null
            && a.OrderPrice != null && Math.Abs(a.ClientPrice.Value - a.OrderPrice.Value) > tolerance).CountAsync();


            // Percentages round up. Example: total 3, match 1 gives 33.3 then 34; notMtach 2 gives
            // 66.7 then 67; the two together may reach 101.
            var matchPercentage = total == 0 ? 0 : Math.Ceiling(match / (double)total * 100);
            var notMtachPercentage = total == 0 ? 0 : Math.Ceiling(notMtach / (double)total * 100);

            // Each count is a separate query on the same base query.
            var reviewCount = await result.CountAsync(a => a.IsReview);

            var notReviewCount = await result.CountAsync(a => !a.IsReview);

            var reviewPercentage = total == 0 ? 0 : Math.Ceiling(reviewCount / (double)total * 100);
            var notReviewPercentage = total == 0 ? 0 : Math.Ceiling(notReviewCount / (double)total * 100);

            return _iGeneralResponseMessageService.SuccessMessage(new { total, match, matchPercentage, notMtachPercentage, notMtach, reviewCount, notReviewCount, reviewPercentage, notReviewPercentage }, "", SuccessCodes.Success);
        }

        /// <summary>
        /// Chart data: for each final result, the number of answers whose end status is that
        /// result, plus per-question answer counts on request.
        /// </summary>
        public async Task<GeneralResponse> ClientReviewChartCount(ReviewParam ReviewParam)
        {
            // Answers are filtered on their own CreationTime between DateFrom and DateTo, both
            // ends included.
            var result = _iCommonUOW.ClientReviewAnswerRepo.GetAll(a => !a.IsDeleted
            && a.CreationTime >= ReviewParam.DateFrom && a.CreationTime <= ReviewParam.DateTo).AsNoTracking();

            if (ReviewParam.TeamId != null)
            {
                // The team filter here uses the order's TeamCode, not the TbOrderTeams list used
                // by the review Filter.
                result = result.Where(a => a.ClientReview.Order.TeamCode == ReviewParam.TeamId);
            }

            // Deleted final results are dropped, but inactive ones stay, so the chart can still
            // count answers that point at them.
            var types = await _iCommonUOW.ClientReviewFinalResultRepo.GetAll(a => !a.IsDeleted).AsNoTracking()
                .Select(a => new { a.Id, a.NameAr, a.NameEn }).ToListAsync();

            var typeCounts = new List<int>();
            var typeNames = new List<string>();
            var questionCounts = new List<int>();
            var questionNames = new List<string>();

            // typeNames and typeCounts are built in the same order as types, so index i of each
            // list describes the same result.
            foreach (var type in types)
            {
                int count = 0;
                typeNames.Add(_iCurrentUser.IsArabic ? type.NameAr : type.NameEn);

                // With a QuestionId, each result count covers that question only.
                if (ReviewParam.QuestionId != null)
                    count = await result.CountAsync(a => a.ReviewQuestionId == ReviewParam.QuestionId && a.EndStatusId == type.Id);
                else
                    count = await result.CountAsync(a => a.EndStatusId == type.Id);

                typeCounts.Add(count);
            }

            // Question counts use the same date and team filters but ignore QuestionId and end
            // status.
            if (ReviewParam.GetQuestions)
            {
                var questions = await _iCommonUOW.ReviewQuestionRepo.GetAll(a => !a.IsDeleted).AsNoTracking()
                    .Select(a => new { a.Id, a.NameAr, a.NameEn }).ToListAsync();

                foreach (var question in questions)
                {
                    questionNames.Add(_iCurrentUser.IsArabic ? question.NameAr : question.NameEn);

                    var count = await result.CountAsync(a => a.ReviewQuestionId == question.Id);

                    questionCounts.Add(count);
                }
            }


            // The raw types list goes along with the localized names, so clients also get both
            // Arabic and English names.
            return _iGeneralResponseMessageService.SuccessMessage(new { questionCounts, questionNames, types, typeCounts, typeNames }, "", SuccessCodes.Success);
        }

        // Common Proc
        public override void Filter(ref IQueryable<ClientReview> entities, ReviewParam paginationParam)
        {
            // The predicate starts as true, so with no parameters set every review passes;
            // ExpressionStarter.And adds each condition to the starter itself, which is why its
            // return values are not kept.
            var filterPredicate = PredicateBuilder.New<ClientReview>(true);

            // FilterValue is matched against the client's AgentName with Contains.
            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                filterPredicate.And(agent => agent.Client.AgentName.Contains(paginationParam.FilterValue));
            }

            // A date range is applied only when both ends are given; a single bound is ignored.
            if (paginationParam.DateFrom != null)
            {
                if (paginationParam.DateTo != null)
                {
                    filterPredicate.And(agent => agent.CreationTime >= paginationParam.DateFrom
                    && agent.CreationTime <= paginationParam.DateTo);
                }
            }

            if (paginationParam.VisitDateFrom != null)
            {
                if (paginationParam.VisitDateTo != null)
                {
                    filterPredicate.And(agent => agent.Order.VisitDate >= paginationParam.VisitDateFrom
                    && agent.Order.VisitDate <= paginationParam.VisitDateTo);
                }
            }

            if (paginationParam.TeamId != null)
            {
                // Matches when any team on the order has the given team code.
                filterPredicate.And(agent => agent.Order.TbOrderTeams.Any(a => a.TeamCode == paginationParam.TeamId));
            }

            if (paginationParam.OrderId != null)
            {
                filterPredicate.And(agent => agent.OrderId == paginationParam.OrderId);
            }



            // PriceStatus uses exact equality of the two prices, with no tolerance.
            if (paginationParam.PriceStatus != null)
                if (paginationParam.PriceStatus == PriceStatus.match)
                {
                    filterPredicate.And(agent => agent.ClientPrice == agent.OrderPrice);
                }


            if (paginationParam.PriceStatus != null)
                if (paginationParam.PriceStatus == PriceStatus.notMatch)
                {
                    filterPredicate.And(agent => agent.ClientPrice != agent.OrderPrice);
                }

            // ReviewStatus and the IsReview parameter both test IsReview; when both are set, both
            // conditions must hold.
            if (paginationParam.ReviewStatus != null)
            {
                if (paginationParam.ReviewStatus == ReviewStatus.review)
                {
                    filterPredicate.And(agent => agent.IsReview == true);
                }
            }


            if (paginationParam.ReviewStatus != null)
            {
                if (paginationParam.ReviewStatus == ReviewStatus.notReview)
                {
                    filterPredicate.And(agent => agent.IsReview == false);
                }
            }




            if (!string.IsNullOrEmpty(paginationParam.ClientName))
            {
                filterPredicate.And(agent => agent.Client.CityCodeNavigation.CityName.Contains(paginationParam.ClientName));
            }

            if (!string.IsNullOrEmpty(paginationParam.Mobile))
            {
                filterPredicate.And(agent => agent.Client.Mobile.Contains(paginationParam.Mobile));
            }

            if (paginationParam.ClientPrice != null)
            {
                filterPredicate.And(agent => agent.ClientPrice == paginationParam.ClientPrice.Value);
            }

            if (paginationParam.OrderPrice != null)
            {
                filterPredicate.And(agent => agent.OrderPrice == paginationParam.OrderPrice.Value);
            }

            if (paginationParam.IsReview != null)
            {
                filterPredicate.And(agent => agent.IsReview == paginationParam.IsReview.Value);
            }

            // Users with the "clientReview.viewByCreate" role see only reviews they created.
            if (_iRolePermission.CheckRoleFound("clientReview.viewByCreate"))
            {
                filterPredicate.And(agent => agent.CreatorId == _iCurrentUser.Id);
            }


            // One Where with the combined predicate; all conditions are ANDed.
            entities = entities.Where(filterPredicate);
        }

        public void Filter(ref IQueryable<ClientReviewAnswer> entities, ReviewParam paginationParam)
        {
            // Answer counterpart of the review Filter, reaching review and client fields through
            // the ClientReview navigation.
            var filterPredicate = PredicateBuilder.New<ClientReviewAnswer>(true);

            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                filterPredicate.And(agent => agent.ClientReview.Client.AgentName.Contains(paginationParam.FilterValue));
            }

            if (paginationParam.DateFrom != null)
            {
                if (paginationParam.DateTo != null)
                {
                    // The lower date bound is checked on the parent review's CreationTime and the
                    // upper bound on the answer's own CreationTime.
                    filterPredicate.And(agent => agent.ClientReview.CreationTime >= paginationParam.DateFrom
                    && agent.CreationTime <= paginationParam.DateTo);
                }
            }

            if (paginationParam.OrderId != null)
            {
                filterPredicate.And(agent => agent.ClientReview.OrderId == paginationParam.OrderId);
            }

            if (paginationParam.QuestionId != null)
            {
                filterPredicate.And(agent => agent.ReviewQuestionId == paginationParam.QuestionId);
            }

            if (paginationParam.ClientId != null)
            {
                filterPredicate.And(agent => agent.ClientReview.ClientId == paginationParam.ClientId);
            }

            if (paginationParam.StartStatusId != null)
            {
                filterPredicate.And(agent => agent.StartStatusId == paginationParam.StartStatusId);
            }

            if (paginationParam.EndStatusId != null)
            {
                filterPredicate.And(agent => agent.EndStatusId == paginationParam.EndStatusId);
            }

            // Same role rule as for reviews, tested on the answer's CreatorId.
            if (_iRolePermission.CheckRoleFound("clientReview.viewByCreate"))
            {
                filterPredicate.And(agent => agent.CreatorId == _iCurrentUser.Id);
            }


            entities = entities.Where(filterPredicate);
        }

        /// <summary>
        /// Updates an answer's end status, action and note; unlike ClientReviewQuestionEdit it
        /// leaves Value unchanged and saves through the unit of work.
        /// </summary>
        public async Task<GeneralResponse> UpdateReviewQuestion(ReviewQuestionDto reviewQuestionDto)
        {
            var entity = await _iCommonUOW.ClientReviewAnswerRepo.GetByIdAsync(reviewQuestionDto.Id);

            entity.EndStatusId = reviewQuestionDto.EndStatusId;
            entity.ClientReviewActionDoingId = reviewQuestionDto.ClientReviewActionDoingId;
            entity.Note = reviewQuestionDto.Note;

            // BusinessLogic
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _iCurrentUser.Id;


            _iCommonUOW.ClientReviewAnswerRepo.Update(entity);

            // The change is saved through the unit of work, not through _repo.
            await _iCommonUOW.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage(null);
        }

        /// <summary>
        /// Reviews are sorted by the member named in FilterType in the direction of SortType, as in
        /// the answer overload.
        /// </summary>
        public override void Sort(ref IQueryable<ClientReview> entities, ReviewParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(ClientReview), "x");
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(property, parameter);

                var methodOrder = paginationParam.SortType == "asc"
                    ? "OrderBy"
                    : "OrderByDescending";

                var result = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder)
                                              .Single(m => m.GetParameters().Length == 2)
                                              .MakeGenericMethod(new Type[] { typeof(ClientReview), property.Type })
                                              .Invoke(null, new object[] { entities, lambda });

                entities = (IQueryable<ClientReview>)result;
            }
            else
            {
                // Without both sort values, the newest reviews come first, which keeps paging
                // order steady.
                entities = entities.OrderByDescending(a => a.CreationTime);
            }
        }


    }
}
