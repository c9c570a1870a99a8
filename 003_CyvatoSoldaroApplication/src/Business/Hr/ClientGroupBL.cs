using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;
using System;
using Application.IBusiness.Common;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    /// <summary>
    /// Business logic class for managing client groups.
    /// Inherits from EntitiesBusinessCommon to provide CRUD operations and client group-specific business logic.
    /// </summary>
    public class ClientGroupBL : EntitiesBusinessCommon<ClientGroup, ClientGroupDto,
        EditClientGroupDto, ClientGroupParam>, IClientGroupBL
    {
        /// <summary>
        /// Kept alongside the base repository because lookups go through the unit of work's
        /// ClientGroupRepo directly.
        /// </summary>
        private readonly ICommonUOW _commonUOW;

        public ClientGroupBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger, IStringLocalizerCustom localizer,
            IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService) :
            base(commonUOW.ClientGroupRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
        }

        /// <summary>
        /// Get All  ClientGroups in Lookup
        /// </summary>
        /// <returns></returns>
        public async Task<GeneralResponse> ClientGroupList()
        {
            // Only rows that are both not deleted and active reach the drop-down; inactive groups
            // stay visible in the paged list instead.
            var query = _commonUOW.ClientGroupRepo.GetAll(a => !a.IsDeleted && a.IsActive)
                .Select(a => new
                {
                    id = a.Id,
                    name =  a.NameEn
                });

            // The lookup always carries the English name, whatever the user's culture.
            var ClientGroupLookup = await query.ToListAsync();

            // Return result
            return _iGeneralResponseMessageService.SuccessMessage(ClientGroupLookup, string.Empty, 200);
        }

        /// <summary>
        /// Apply filter logic for client groups based on specified pagination parameters.
        /// </summary>
        /// <param name="entities">Queryable source of client groups.</param>
        /// <param name="paginationParam">Parameters for filtering client groups.</param>
        public override void Filter(ref IQueryable<ClientGroup> entities, ClientGroupParam paginationParam)
        {
            // Starting the builder with true makes an empty predicate match every row, so each
            // optional filter below can be ANDed on safely.
            var predicate = PredicateBuilder.New<ClientGroup>(true);
            predicate.And(task => !task.IsDeleted);

            // Blank or whitespace-only search text is treated as no filter rather than matching
            // everything via an empty Contains.
            if (!string.IsNullOrWhiteSpace(paginationParam.NameEn))
            {
                predicate.And(task => task.NameEn.Contains(paginationParam.NameEn));
            }

            if (!string.IsNullOrWhiteSpace(paginationParam.NameAr))
            {
                predicate.And(task => task.NameAr.Contains(paginationParam.NameAr));
            }
            // Null means both active and inactive groups are returned; true or false narrows to
            // that state.
            if (paginationParam.IsActive.HasValue)
            {
                predicate.And(task => task.IsActive == paginationParam.IsActive.Value);
            }

            // Apply the constructed filter predicate to the entities.
            entities = entities.Where(predicate);
        }
    }
}
