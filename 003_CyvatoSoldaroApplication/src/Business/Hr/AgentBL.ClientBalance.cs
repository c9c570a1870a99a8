/*
 * Recalculates every non-deleted agent's credit, debt and total balance from non-deleted client
 * collections and invoices, then saves them all at once. Both sums are grouped per client in the
 * database before the loop matches them to agents.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL: LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>, IAgentBL
    {


        public async Task<GeneralResponse> CalculateAndSaveAllClientsBalanceAsync()
        {
            // Every non-deleted client is recalculated.
            var agents = await _repo.GetAll(x =>
                !x.IsDeleted).ToListAsync();

            // Credit per client is the sum of collection Cost values.
            var credits = await _iCommonUOW
                .ClientCollectionRepo.GetAll(x => !x.IsDeleted)
                .GroupBy(x => x.ClientId)
                .Select(g => new { ClientId = g.Key, Credit = g.Sum(x => x.Cost) })
                .ToListAsync();

            // Debt per client is the sum of invoice Total values.
            var depts = await _iCommonUOW
                .InvoiceMasterRepo.GetAll(x => !x.IsDeleted)
                .GroupBy(x => x.ClientId)
                .Select(g => new { ClientId = g.Key, Dept = g.Sum(x => x.Total) })
                .ToListAsync();

            foreach (var agent in agents)
            {
                // Agents are matched by AgentCode against ClientId, and an agent with no rows gets
                // 0.
                var credit = credits.FirstOrDefault(c => c.ClientId == agent.AgentCode)?.Credit ?? 0m;
                var dept = depts.FirstOrDefault(d => d.ClientId == agent.AgentCode)?.Dept ?? 0m;
                // For example, an opening balance of 100 with debt 250 and credit 80 gives -70.
                var totalBalance = agent.OpenBalance - dept + credit;

                agent.Credit = credit;
                agent.Dept = dept;
                agent.TotalBalance = totalBalance;

                LogRowEdit(agent);
                _repo.Update(agent);
            }

            // The updates are written only here, after every agent has been processed.
            await _repo.SaveAllAsync();
            // The same success message and status 200 are returned even when there are no agents.
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"], "", 200);
        }

    }
}
