/*
 * Agent and client contract built on the lookup variant of the shared business interface for
 * TbAgent, unlike the entity-based contracts beside it. It covers statement paging, balance
 * recalculation for one or all clients, orders, invoices and payments per agent, location add,
 * edit and delete, searches, dropdowns, summaries, and active or complete flag updates by id.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;

namespace Cyvato.Soldaro.Application.IBusiness.Hr
{
    public interface IAgentBL : ILookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>
    {

        /// <summary>
        /// Paged statement query filtered by ClientStatementParam.
        /// </summary>
        Task<GeneralResponsePagination> Get(ClientStatementParam paginationParam);
        /// <summary>
        /// Balance work exists for one client by id and for all clients in a single parameterless
        /// call.
        /// </summary>
        Task<GeneralResponse> CalculateAndSaveClientBalanceAsync(int id);
        Task<GeneralResponse> CalculateAndSaveAllClientsBalanceAsync();
        Task<GeneralResponse> AgentLookUps();
        Task<GeneralResponsePagination> GetOrdersByAgent(OrderByAgentParam paginationParam);
        Task<GeneralResponsePagination> GetInvoicesByAgent(InvoiceParam paginationParam);
        Task<GeneralResponse> GetPaymentsByAgentAsync(int agentId);
        Task<GeneralResponse> GetByMobileAsync(string mobile);
        /// <summary>
        /// Location add, edit and delete are synchronous and return GeneralResponse directly,
        /// unlike most members here.
        /// </summary>
        GeneralResponse AddLocation(LocationEditDto locationEditDto);
        GeneralResponse EditLocation(LocationEditDto locationEditDto);
        GeneralResponse DeleteLocation(int id);
        Task<GeneralResponse> GetForEditByIdAsync(int id);
        Task<GeneralResponse> GetClientInfo(int id);
        Task<GeneralResponse> GetClientLocations(int id);
        Task<GeneralResponse> GetAgentTypeCount();
        Task<GeneralResponse> GetClientSearch(SearchAgentParam param);
        Task<GeneralResponse> GetClientSummary(int clientId);
        Task<GeneralResponse> CustomerCompanyLookUps();
        Task<GeneralResponse> AgentSalesEdit(int id, AgentSalesEditDto TEdit);
        Task<GeneralResponse> GetClientDropDown(SearchDropdwonParam param);
        Task<GeneralResponse> UpdateActive(int id);
        Task<GeneralResponse> UpdateComplete(int id);
        Task<GeneralResponse> GetClientCompanyInfo(int id);
    }
}
