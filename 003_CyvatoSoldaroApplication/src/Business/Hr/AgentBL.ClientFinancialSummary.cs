/*
 * Builds a financial summary for one client and keeps an agent's location rows in step with an
 * edit request. The summary runs four queries in sequence through the shared unit of work: the
 * agent record, the latest invoice date, the invoice count and net total, and the total collected.
 * It wraps the results in a success response. The location sync loads the agent's stored
 * locations, updates those matched by Id, adds the rest and deletes stored ones the request left
 * out. No save call is made here.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL : LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>
    , IAgentBL
    {
        #region Fields
        #endregion

        #region Behaviors

        /// <summary>
        /// The same clientId is matched against the agent's AgentCode and against ClientId on
        /// invoices and collections. LastInvoice takes the newest undeleted invoice's CreationTime
        /// and falls back to the agent's stored LastInvoice only when no such invoice exists.
        /// </summary>
        public async Task<GeneralResponse> GetClientIdByAgentUser(int clientId)
        {
            /* 1. Get Client Credit & Batance */
            var SupplierCreditBalance = await _iCommonUOW.AgentRepo.GetAll(a => !a.IsDeleted
                                                                              && a.AgentCode == clientId)
                                                                   .Select(a => new
                                                                   {
                                                                       a.AgentName,
                                                                       a.CreditLimit,
                                                                       a.LastInvoice,
                                                                       a.Dept,
                                                                       a.TotalBalance
                                                                   })
                                                                   .FirstOrDefaultAsync();

            /* 2. Last Invoice To Client */
            var lastInvoice = await _iCommonUOW.InvoiceMasterRepo.GetAll(a => !a.IsDeleted
                                                                 && a.ClientId == clientId)
                                                  .OrderByDescending(a => a.CreationTime)
                                                  .Select(a => a.CreationTime)
                                                  .FirstOrDefaultAsync();

            /* 3. Invoices Count & Total Amount */
            var invoice = _iCommonUOW.InvoiceMasterRepo.GetAll(a => !a.IsDeleted
                                                                 && a.ClientId == clientId);

            // The filtered invoice query is run twice, once for the count and once for the sum, so
            // these are two separate database round trips over the same rows.
            int invoicecount = await invoice.CountAsync();
            decimal invoicetotalamount = await invoice.SumAsync(a => a.Net);

            /* 4. Client Amount Paid */
            decimal amountpaid = await _iCommonUOW.ClientCollectionRepo.GetAll(a => !a.IsDeleted
                                                                                  && a.ClientId == clientId)
                                                     .SumAsync(a => a.Cost);

            // SupplierCreditBalance is null when no undeleted agent has this code, so the agent
            // fields below are then returned as null.
            return _iGeneralResponseMessageService.SuccessMessage(new
            {
                AgentName = SupplierCreditBalance?.AgentName
                ,
                CreditLimit = SupplierCreditBalance?.CreditLimit
                ,
                LastInvoice = lastInvoice ?? SupplierCreditBalance?.LastInvoice
                ,
                InvoiceCount = invoicecount
                ,
                InvoiceTotalAmount = invoicetotalamount
                ,
                AmountPaid = amountpaid
                ,
                TotalBalance = SupplierCreditBalance?.TotalBalance
            });
        }

        /// <summary>
        /// agent.AgentCode must already be set, because new locations take it and stored locations
        /// are looked up by it.
        /// </summary>
        private async Task SaveAgentLocation(TbAgent agent, AgentEditDto dto)
        {
            // A null or empty list skips the whole sync, so stored locations are neither updated
            // nor deleted; an empty list does not clear them.
            if (dto.TbAgentLocations != null && dto.TbAgentLocations.Any())
            {
                var existingLocations = await _iCommonUOW.AgentLocationRepo.GetAll()
                    .Where(x => x.AgentCode == agent.AgentCode)
                    .ToListAsync();

                foreach (var locationDto in dto.TbAgentLocations)
                {
                    // Matching is by Id only, and only among this agent's locations. An Id of 0,
                    // an unknown Id or another agent's Id matches nothing and becomes a new row.
                    var existing = existingLocations
                        .FirstOrDefault(x => x.Id == locationDto.Id);

                    if (existing != null)
                    {
                        // Mapping onto the loaded entity overwrites its fields with the request's
                        // values.
                        _mapper.Map(locationDto, existing);
                        _iCommonUOW.AgentLocationRepo.Update(existing);
                    }
                    else
                    {
                        var newLocation = _mapper.Map<TbAgentLocation>(locationDto);
                        // Set after mapping so the new row always belongs to this agent, whatever
                        // the request carried.
                        newLocation.AgentCode = agent.AgentCode;
                        _iCommonUOW.AgentLocationRepo.Add(newLocation);
                    }
                }

                // For example, with stored Ids 1, 2 and 3 and request Ids 2 and 0, location 2 is
                // updated, one location is added, and 1 and 3 are deleted.
                var toDelete = existingLocations
                    .Where(e => !dto.TbAgentLocations.Any(d => d.Id == e.Id))
                    .ToList();

                foreach (var location in toDelete)
                {
                    _iCommonUOW.AgentLocationRepo.Delete(location);
                }

            }
        }


        #endregion

        #region Common
        #endregion
    }

}
