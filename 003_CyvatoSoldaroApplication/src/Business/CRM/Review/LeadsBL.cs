/*
 * Handles lead records: it reads one lead with its city and channel, builds the lookup lists that
 * lead selection needs, and narrows lead queries by optional search criteria. Standard create,
 * edit and paging behaviour comes from the generic base, which receives the leads repository from
 * the unit of work. This class uses the same unit of work to read the city and channel
 * repositories. Filter receives the query by reference and replaces it, so after the call the
 * caller holds the filtered query.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.CRM;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.CRM.Review
{
    public class LeadsBL : EntitiesBusinessCommon<Leads, LeadsGetDto, LeadsEditDto, LeadParam>, ILeadsBL
    {

        private readonly ICommonUOW _iCommonUOW;
        private readonly IRolePermission _iRolePermission;
        public LeadsBL(IRolePermission IRolePermission, ICommonUOW iCommonUOW, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService)
            : base(iCommonUOW.LeadsRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _iRolePermission = IRolePermission;
            _iCommonUOW = iCommonUOW;
        }

        /// <summary>
        /// Loads the lead by id along with its City and Channel navigations, then maps it. A
        /// missing lead is detected by checking the mapped result for null, and the answer is the
        /// localized "notfound" message with status 400 rather than 404.
        /// </summary>
        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            var entity = await _repo.GetByIdAsync(a => a.Id == id, a => a.City, ch => ch.Channel);
            var obj = _mapper.Map<LeadsGetDto>(entity);
            if (obj == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            return _iGeneralResponseMessageService.SuccessMessage(obj, "", 200);
        }

        /// <summary>
        /// Returns one object holding three lists for selection controls. Cities and channels leave
        /// out soft-deleted rows and use their codes, not their database ids, as the id. Lead types
        /// list every value of the enum, with its integer value as the id and its member name as
        /// the name.
        /// </summary>
        public GeneralResponse LeadsLookUp()
        {

            var CityLookup = _iCommonUOW.CityRepo.GetAll(a => !a.IsDeleted)
                 .Select(c => new { id = c.CityCode, name = c.CityName }).ToList();


            var Types = Enum.GetValues(typeof(LeadsTypes))
               .Cast<LeadsTypes>()
               .Select(e => new { id = (int)e, name = e.ToString() })
               .ToList();

            var ChannelLookup= _iCommonUOW.ChannelRepo.GetAll(a => !a.IsDeleted)
             .Select(c => new { id = c.ChannelCode, name = c.ChannelName }).ToList();

            return _iGeneralResponseMessageService.SuccessMessage(new { CityLookup = CityLookup, Types = Types, ChannelLookup = ChannelLookup }, "", 200);

        }

        public override void Filter(ref IQueryable<Leads> entities, LeadParam paginationParam)
        {
            // The predicate starts as true, so with no criteria set every lead passes. Each
            // LinqKit And call updates the starter in place, which is why its return value is not
            // kept.
            var aFilter = PredicateBuilder.New<Leads>(true);
            // A CityId of zero or less is treated like null and adds no condition.
            if (paginationParam.CityId != null && paginationParam.CityId>0)
            {
                aFilter.And(o => (o.CityId) == paginationParam.CityId);
            }
            if (!String.IsNullOrEmpty(paginationParam.Mobile))
            {
                aFilter.And(o => o.Mobile.Contains(paginationParam.Mobile));
            }
            if (!String.IsNullOrEmpty(paginationParam.Name))
            {
                aFilter.And(o => o.Name.Contains(paginationParam.Name));
            }
            if (!String.IsNullOrEmpty(paginationParam.Email))
            {
                aFilter.And(o => o.Email.Contains(paginationParam.Email));
            }
            if (paginationParam.ChannelId != null)
            {
                aFilter.And(o => o.ChannelId == paginationParam.ChannelId);
            }
            if (paginationParam.VIPNumber != null)
            {
                aFilter.And(o => o.VIPNumber == paginationParam.VIPNumber);
            }
            if (paginationParam.DiscuontPercentage != null)
            {
                aFilter.And(o => o.DiscuontPercentage == paginationParam.DiscuontPercentage);
            }
            // Zero means no type was chosen. Any other value must match the lead's type exactly.
            if (paginationParam.LeadsTypes != 0)
            {
                aFilter.And(o => (int)o.LeadsTypes == (int)paginationParam.LeadsTypes);
            }
            // Keeps leads whose type name contains the given text. When both this and the numeric
            // type condition above are set, both must hold.
            if (!String.IsNullOrEmpty(paginationParam.LeadsTypesValue))
            {
                aFilter.And(o => o.LeadsTypes.ToString().Contains(paginationParam.LeadsTypesValue));
            }

            // City and channel names are matched through the navigations, so these conditions
            // compare against the related rows rather than the lead's own columns.
            if (!String.IsNullOrEmpty(paginationParam.CityName))
            {
                aFilter.And(o => o.City.CityName.Contains(paginationParam.CityName));
            }
            if (!String.IsNullOrEmpty(paginationParam.ChannelName))
            {
                aFilter.And(o => o.Channel.ChannelName.Contains(paginationParam.ChannelName));
            }
            entities = entities.Where(aFilter);
        }
    }
}
