/*
 * Runs two read-only agent queries and wraps each result in a GeneralResponse from the shared
 * message service. One lists the active agents of a sales person, with optional narrowing, and the
 * other lists the saved locations of one agent.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL : LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>, IAgentBL
    {

        /// <summary>
        /// Starts from non-deleted, active agents of param.SalesPersonId. Each optional filter left
        /// null is skipped, and those that are set are ANDed, so CityId and RegionId together must
        /// both match.
        /// </summary>
        public async Task<GeneralResponse> GetAgentAsync(SearchDropdwonParam param)
        {
            var query = _repo.GetAll(e => e.IsDeleted == false
           && e.SalesPersonId == param.SalesPersonId && e.IsActive);
            if (param.ClientGroupId != null)
            {
                query = query.Where(a => a.ClientGroupId == param.ClientGroupId);
            }

            if (param.CityId != null)
            {
                query = query.Where(a => a.CityCode == param.CityId);
            }
            if (param.RegionId != null)
            {
                // Matches through the agent's city navigation, so the agent's city must belong to
                // the requested region.
                query = query.Where(a => a.CityCodeNavigation.RegionId == param.RegionId);
            }
            
            // Returns only id, name and coordinates; when no agent matches, the success response
            // holds an empty list.
            var _ostan = await query.Select(a => new { id = a.AgentCode,name = a.AgentName,a.Lat,a.Lng }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_ostan);

        }
        public async Task<GeneralResponse> GetAgentLocationAsync(int id)
        {
            // Untracked query keyed by agent code; IsSelected and CityName are fixed values, not
            // read from the location.
            var _location = await _iCommonUOW.AgentLocationRepo.GetAll(a=>a.AgentCode==id).AsNoTracking().Select(a=>new {
                a.Id,
                a.Name,
                a.Address,
                a.Lat,
                a.CityCode,
                a.Lng,
                a.MapURL,
                isMain=a.IsMain,
                IsSelected = false,
                CityName=""
            }).ToListAsync();

            return _location == null? _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], (int)System.Net.HttpStatusCode.BadRequest) :
                _iGeneralResponseMessageService.SuccessMessage(_location);
         
        }
     
    }
}
