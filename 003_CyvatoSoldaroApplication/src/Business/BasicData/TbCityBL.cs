/*
 * Returns one page of cities that are not soft-deleted, read from the city repository and wrapped
 * in the shared pagination response. The query stays deferred until PagedList builds the page, so
 * the IsDeleted filter and the paging run on the same query.
 */
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Store;
using Cyvato.Soldaro.Application.IBusiness.BasicData;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Microsoft.EntityFrameworkCore;
using static Cyvato.Soldaro.Core.Common.Helper.Enums;

namespace Cyvato.Soldaro.Application.Business.BasicData
{
  public  class TbCityBL : ITbCityBL
    {
        private readonly IRepositoryApp<TbCity> _repo;
        private readonly IMapper _mapper;
        private readonly IGeneralResponseMessageService _iRepositoryMessage;
        public TbCityBL(IRepositoryApp<TbCity> Repo,
        IMapper mapper, IGeneralResponseMessageService iRepositoryMessage)
        {
            _repo = Repo;
            _mapper = mapper;
            this._iRepositoryMessage = iRepositoryMessage;
        }
        public async Task<GeneralResponsePagination> Get(PaginationParam paginationParam)
        {

            //the IQueryable resutl from the repository may be use at generic expension
            var entites = _repo.GetAll(a => !a.IsDeleted).AsNoTracking();
            // AsNoTracking above leaves the cities untracked for changes. The entities are paged
            // as they are, with no DTO mapping, filter or sort.
            var results = await PagedList<TbCity>.CreateAsync(entites, paginationParam.PageNumber, paginationParam.PageSize);
            //set information for pagintaiton result
            return _iRepositoryMessage.SuccessMessagePagination(results, results.TotalItems, "DataFound", (short)Enums.Erequest.success);

        }
    }
}
