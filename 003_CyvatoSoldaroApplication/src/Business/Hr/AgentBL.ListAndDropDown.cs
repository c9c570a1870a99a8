/*
 * Serves agent data for list screens and dropdowns. GetAll builds a query over non-deleted agents
 * with their related records, passes it through Filter and Sort, then projects and pages it.
 * GetAllDDL loads five id/name option lists and returns them in one response. The two methods
 * share no state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common;
using Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using AutoMapper;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using LinqKit;
using Cyvato.Soldaro.Core.Enums;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL : LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>, IAgentBL
    {
        public async Task<GeneralResponsePagination> GetAll(AgentParam paginationParam)
        {
            var q = _repo.GetAll(
                e => !e.IsDeleted,
                c => c.CityCodeNavigation,
                b => b.Branch,
                ch => ch.ChannelCodeNavigation,
                g => g.ClientGroup,
                d => d.SalesPerson,
                d=>d.PriceList);
            // Both take the query by ref, so whatever they add replaces q before paging. Sort runs
            // after Filter, so its ordering applies to the filtered set.
            Filter(ref q, paginationParam);
            Sort(ref q, paginationParam);
            // ProjectTo maps the query to AgentDto fields before paging by PageNumber and
            // PageSize.
            var data = await PagedList<AgentDto>.CreateAsync(_mapper.ProjectTo<AgentDto>(q),
            paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(data, data.TotalItems, "DataFound", 200);
        }
        public async Task<GeneralResponse> GetAllDDL()
        {
            // Cities have no deleted filter and use CityCode as id. The other lists use Id, except
            // salespeople, who use EmployeeCode and are limited to the SalesPerson group.
            var city = await _iCommonUOW.CityRepo.GetAll().Select(a => new { id = a.CityCode, name = a.CityName }).ToListAsync();
            var clientGroup = await _iCommonUOW.ClientGroupRepo.GetAll(a => !a.IsDeleted).Select(a => new { id = a.Id, name = a.NameAr }).ToListAsync();
            var region = await _iCommonUOW.RegionRepo.GetAll(a => !a.IsDeleted).Select(a => new { id = a.Id, name = a.NameAr }).ToListAsync();
            var priceList = await _iCommonUOW.PriceListMasterRepo.GetAll(a => !a.IsDeleted).Select(a => new { id = a.Id, name = a.Name }).ToListAsync();
            var salesEmployee = await _iCommonUOW.EmployeeRepo.GetAll(a=>!a.IsDeleted && a.EmployeeGroup == UserType.SalesPerson).Select(a => new { id = a.EmployeeCode, name = a.EmployeeName }).ToListAsync();
            // The anonymous object takes its property names from the local variables, giving one
            // named list per dropdown.
            var data = new
            {
                priceList,
                clientGroup,
                city,
                region,
                salesEmployee

            };
            return _iGeneralResponseMessageService.SuccessMessage(data);
        }



    }
}
