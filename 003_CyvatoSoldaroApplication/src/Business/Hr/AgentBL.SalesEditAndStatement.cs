/*
 * Handles the agent's sales-side edit and its files, and keeps its map locations in step with the
 * city and coordinates sent in. It also works out balances from collections and invoices, returns
 * payment and lookup lists, and builds filtered, sorted queries over agents and invoices. Loads go
 * through the overridden code lookup, which turns a null Mobile into an empty string. The location
 * helpers only stage adds and updates on the unit of work, so a later save has to persist them.
 * The filter and sort helpers rewrite the query passed by ref and do not run it.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Entities.Invoice;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL
        : LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>
        , IAgentBL
    {
        #region Private

        /// <summary>
        /// Sets Credit, Dept and TotalBalance on the agent passed in without saving anything, so
        /// the fields persist only when a later save runs on the same tracked entity.
        /// </summary>
        private async Task CalculateAgentBalanceAsync(TbAgent agent)
        {
            // The values are cast to decimal? so that summing over no matching rows gives null
            // rather than throwing; the null becomes 0 below.
            var totalCredit = await _iCommonUOW.ClientCollectionRepo.GetAll(x => x.ClientId == agent.AgentCode && !x.IsDeleted).SumAsync(x => (decimal?)x.Cost);
            var totalDebit = await _iCommonUOW.InvoiceMasterRepo.GetAll(x => x.ClientId == agent.AgentCode && !x.IsDeleted).SumAsync(x => (decimal?)x.Total);
            // For example, OpenBalance 100, invoices totalling 250 and collections of 80 give a
            // balance of 100 - 250 + 80 = -70.
            var credit = totalCredit ?? 0;
            var debit = totalDebit ?? 0;

            // Calculate the balance
            var balance = agent.OpenBalance - debit + credit;

            // Update the agent's credit, debit, and balance
            agent.Credit = credit;
            agent.Dept = debit;
            agent.TotalBalance = balance;
        }
        /// <summary>
        /// Runs CheckLocation before the list work so the main row for the agent's city is settled
        /// first; none of these changes is saved here.
        /// </summary>
        private async Task HandleAgentLocations(AgentEditDto dto, TbAgent agent)
        {
            // The main location is tied to the agent's city and is handled on its own, so the
            // lists below touch only non-main locations.
            await CheckLocation(agent.AgentCode, dto.Lng, dto.Lat, agent.CityCode);

            var entityLocations = await _iCommonUOW.AgentLocationRepo.GetAllAsyncActiveOnly(a => a.AgentCode == agent.AgentCode && a.IsMain != true);
            // A location code of 0 marks a row the client has just added; any other code points at
            // an existing row.
            var newLocations = dto.AgentLocations.Where(d => d.AgentLocationCode == 0).ToList();
            var updateLocations = dto.AgentLocations.Where(d => d.AgentLocationCode != 0).ToList();

            // Each row is fetched one by one by its own code; a code that matches no row is
            // skipped without an error.
            foreach (var model in updateLocations)
            {
                var entityLocation = await _iCommonUOW.AgentLocationRepo.GetEntityByCodeAsync(model.AgentLocationCode);

                if (entityLocation != null)
                {
                    entityLocation.CityCode = model.CityCode;
                    entityLocation.AgentCode = agent.AgentCode;
                    entityLocation.Lng = model.Lng;
                    entityLocation.Lat = model.Lat;
                    // A store code of 0 is stored as null, so 0 means no store rather than a real
                    // key.
                    entityLocation.AlQismStoreCode = model.AlQismStoreCode == 0 ? null : model.AlQismStoreCode;
                    entityLocation.Name = model.Name;
                    entityLocation.Address = model.Address;

                    _iCommonUOW.AgentLocationRepo.Update(entityLocation);
                }
            }

            foreach (var model in newLocations)
            {
                // New rows get the agent's code from the entity, not the dto, so they always
                // attach to the agent being edited.
                TbAgentLocation entityLocation = new TbAgentLocation();
                entityLocation.CityCode = model.CityCode;
                entityLocation.AgentCode = agent.AgentCode;
                entityLocation.Lng = model.Lng;
                entityLocation.AlQismStoreCode = model.AlQismStoreCode == 0 ? null : model.AlQismStoreCode;
                entityLocation.Lat = model.Lat;
                entityLocation.Name = model.Name;
                entityLocation.Address = model.Address;

                _iCommonUOW.AgentLocationRepo.Add(entityLocation);
            }
        }
        #endregion
        #region public

        /// <summary>
        /// Returns a 400 error response if the agent does not exist, otherwise maps the dto onto
        /// it, handles files, marks it complete and saves everything in one call.
        /// </summary>
        public async Task<GeneralResponse> AgentSalesEdit(int id, AgentSalesEditDto TEdit)
        {
            var entity = await GetEntityByCodeAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            // Old paths are captured before mapping because the mapping can overwrite the same
            // properties, and HandleAgentFiles then gets both the new values and the old ones.
            var oldFilePaths = GetOldFilePaths(entity);

            _mapper.Map(TEdit, entity);
            HandleAgentFiles(TEdit, entity, oldFilePaths);

            // Passed by ref, so LogRowEdit can replace the entity reference before it is updated
            // and saved.
            LogRowEdit(ref entity);

            entity.IsComplete = true;
            _repo.Update(entity);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"], "");
        }
        /// <summary>
        /// Only stages the add or update; the caller's save writes it.
        /// </summary>
        public async Task CheckLocation(int ClientId, string Lng, string Lat,int CityId)
        {
            // The main location of the agent in this city, else its first location there; that
            // row becomes the main location.
            var entityLocation = await _iCommonUOW.AgentLocationRepo.GetAll(a => a.AgentCode == ClientId && a.CityCode == CityId)
                .OrderByDescending(a => a.IsMain == true).ThenBy(a => a.Id).FirstOrDefaultAsync();
            // Both IsMain rows and the agent's other rows in that city come in here. Ordering by
            // IsMain first and then by Id picks the current main row, or the oldest row if none is
            // main. For example, rows with Id 7 and 3 and neither main yields Id 3, which is then
            // promoted.
            if (entityLocation != null)
            {
                // An empty or null coordinate keeps the stored value, so the client can send only
                // the field that changed.
                entityLocation.Lng = string.IsNullOrEmpty(Lng) ? entityLocation.Lng : Lng;
                entityLocation.Lat = string.IsNullOrEmpty(Lat) ? entityLocation.Lat : Lat;
                entityLocation.IsMain = true;
                _iCommonUOW.AgentLocationRepo.Update(entityLocation);
            }
            else
            {
                // With no row in this city, a new main row is created with a fixed name and an
                // empty address.
                TbAgentLocation entityLocation1 = new TbAgentLocation();
                entityLocation1.CityCode = CityId;
                entityLocation1.AgentCode = ClientId;
                entityLocation1.Lng = Lng;
                entityLocation1.Lat = Lat;
                entityLocation1.Name = "Address";
                entityLocation1.Address = "";
                entityLocation1.IsMain = true;
                _iCommonUOW.AgentLocationRepo.Add(entityLocation1);
            }
        }
        Dictionary<string, string> GetOldFilePaths(TbAgent entity)
        {
            // The keys match the property names, giving the file handler each property's old path
            // under a stable name; all eight file properties are included.
            return new Dictionary<string, string>
                {
                    { "ExternalPhotoPath", entity.ExternalPhotoPath },
                    { "CommercialRegisterPath", entity.CommercialRegisterPath},
                    { "MunicipalLicensePath", entity.MunicipalLicensePath },
                    { "NationalAddressProofPath", entity.NationalAddressProofPath },
                    { "OwnerIdPath", entity.OwnerIdPath },
                    { "VATCertificatePath", entity.VATCertificatePath },
                    { "DealAgreementPath", entity.DealAgreementPath },
                    { "LogoPath", entity.LogoPath }
                };
        }
        public virtual async Task<GeneralResponse> GetPaymentsByAgentAsync(int agentId)
        {
            // Matches payments through their order's agent code and loads the payment type and
            // order with them so the mapping can read both; no matches gives an empty list in a
            // success response.
            var payments = await _iCommonUOW.OrderPaymentRepo.GetAllAsync(
              payment => payment.OrderCodeNavigation.AgentCode == agentId,
              p => p.PaymentTypeCodeNavigation,
              o => o.OrderCodeNavigation
            );
            var paymentDetailDtos = _mapper.Map<List<PaymentDetailDto>>(payments);

                    return _iGeneralResponseMessageService
                            .SuccessMessage(paymentDetailDtos);
        }
        /// <summary>
        /// Every agent loaded through this override passes through BreakingChange, so callers such
        /// as AgentSalesEdit never see a null Mobile.
        /// </summary>
        public override async Task<TbAgent> GetEntityByCodeAsync(int code)
        {
            var entity = await _iCommonUOW.AgentRepo.GetEntityByCodeAsync(code);
            BreakingChange(entity);
            return entity;
        }
        /// <summary>
        /// Brings an agent stored before Mobile was always filled up to what the code expects: a
        /// null Mobile becomes empty. A null agent is left as it is.
        /// </summary>
        private static void BreakingChange(TbAgent? entity)
        {
            if (entity != null)
                entity.Mobile ??= "";
        }
        public async Task<GeneralResponse> AgentLookUps()
        {
            // Only active agents are returned, mapped to a dto that leaves out locations.
            var data = await _iCommonUOW.AgentRepo.GetAllAsyncActiveOnly();
            return _iGeneralResponseMessageService.SuccessMessage(_mapper.Map<IEnumerable<TbAgent>, List<AgentNoLocationDto>>(data));
        }
        public async Task<GeneralResponse> CustomerCompanyLookUps()
        {
            // Same as AgentLookUps but limited to agents whose ChannelCode is 1.
            var data = await _iCommonUOW.AgentRepo.GetAllAsyncActiveOnly(a => a.ChannelCode == 1);

            return _iGeneralResponseMessageService.SuccessMessage(_mapper.Map<IEnumerable<TbAgent>, List<AgentNoLocationDto>>(data));
        }
        #endregion
        #region Filter
        private void Filter(ref IQueryable<TbInvoice> entities, InvoiceParam paginationParam)
        {
            // The predicate starts as true, so with no conditions added every invoice passes.
            var filter = PredicateBuilder.New<TbInvoice>(true);
            if (paginationParam.CreatedDateFrom.HasValue)
            {
                // The range applies only when both ends are given; a lone From or To is ignored.
                if (paginationParam.CreatedDateTo.HasValue)
                {
                    // Only the date parts are compared and both ends are inclusive, so From and To
                    // on the same day keep all of that day whatever the time.
                    filter.And(task => task.CreatedDate.Date >= paginationParam.CreatedDateFrom.Value.Date
                    && task.CreatedDate.Date <= paginationParam.CreatedDateTo.Value.Date);
                }
            }
            entities = entities.Where(filter);
        }
        private void Filter(ref IQueryable<TbAgent> entities, ClientStatementParam paginationParam)
        {
            // Starts from true, and each non-empty parameter adds an AND condition, so an empty
            // parameter object leaves the query unfiltered.
            var filter = PredicateBuilder.New<TbAgent>(true);

            #region create filter
            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                filter.And
                (
                    agent => agent.AgentName.Contains(paginationParam.FilterValue));
            }
            if (!string.IsNullOrEmpty(paginationParam.Mobile))
            {
                filter.And(agent => agent.Mobile.Contains(paginationParam.Mobile));
            }
            // The Email value is matched against the channel name, not an email field.
            if (!string.IsNullOrEmpty(paginationParam.Email))
            {
                filter.And(agent => agent.ChannelCodeNavigation.ChannelName.Contains(paginationParam.Email));
            }
            if (!string.IsNullOrEmpty(paginationParam.CityName))
            {
                filter.And(agent => agent.CityCodeNavigation.CityName.Contains(paginationParam.CityName));
            }
            // Zero counts as not set for the code filters, the same as null.
            if (paginationParam.AgentCode != null && paginationParam.AgentCode != 0)
            {
                filter.And(agent => agent.AgentCode == paginationParam.AgentCode);
            }
            if (paginationParam.CityCode != null && paginationParam.CityCode != 0)
            {
                filter.And(agent => agent.CityCode == paginationParam.CityCode);
            }

            if (paginationParam.AgentName != null)
            {
                filter.And(agent => agent.AgentName.Contains(paginationParam.AgentName.Trim()));
            }
            if (paginationParam.Mobile != null)
            {
                filter.And(agent => agent.Mobile.Contains(paginationParam.Mobile.Trim()));
            }
            // The money filters need an exact match, not a range.
            if (paginationParam.Dept != null)
            {
                filter = filter.And(agent => agent.Dept == paginationParam.Dept);
            }
            if (paginationParam.OpenBalance != null)
            {
                filter = filter.And(agent => agent.OpenBalance == paginationParam.OpenBalance);
            }
            if (paginationParam.Credit != null)
            {
                filter = filter.And(agent => agent.Credit == paginationParam.Credit);
            }
            if (paginationParam.TotalBalance != null)
            {
                filter = filter.And(agent => agent.TotalBalance == paginationParam.TotalBalance);
            }
            if (paginationParam.TotalDue != null)
            {
                filter = filter.And(agent => agent.TotalDue == paginationParam.TotalDue);
            }
            // Unlike the invoice filter, these compare full timestamps, so a To at midnight leaves
            // out later times that same day.
            if (paginationParam.From != null && paginationParam.From != default(DateTime))
            {
                filter = filter.And(t => t.CreatedDate >= paginationParam.From);
            }
            if (paginationParam.To != null && paginationParam.To != default(DateTime))
            {
                filter = filter.And(t => t.CreatedDate <= paginationParam.To);
            }
            #endregion
            entities = entities.Where(filter);

        }

        #endregion

        #region Sort
        private void Sort(ref IQueryable<TbAgent> entities, ClientStatementParam paginationParam)
        {
            // Sorting runs only when both the property name and the direction are set; otherwise
            // the query order is left alone.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(TbAgent), "x");
                // FilterType must name a property or field of the agent type exactly; any other
                // name makes this call throw.
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var sortLambda = Expression.Lambda(property, parameter);

                // Only the exact string "asc" sorts ascending; any other non-empty value sorts
                // descending.
                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Selects the Queryable overload taking just the source and key selector, the one
                // without a comparer. It is then closed over the agent type and the property's
                // type so that value-typed keys work.
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(TbAgent), property.Type);

                entities = (IQueryable<TbAgent>)method.Invoke(null, new object[] { entities, sortLambda });
            }
        }
        /// <summary>
        /// Same dynamic sort for invoices, except that with no sort given the newest CreatedDate
        /// comes first.
        /// </summary>
        private void Sort(ref IQueryable<TbInvoice> entities, InvoiceParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(TbInvoice), "x");
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var sortLambda = Expression.Lambda(property, parameter);

                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(TbInvoice), property.Type);

                entities = (IQueryable<TbInvoice>)method.Invoke(null, new object[] { entities, sortLambda });
            }
            else
            {
                entities = entities.OrderByDescending(a => a.CreatedDate);

            }
        }
        #endregion
    }
}
