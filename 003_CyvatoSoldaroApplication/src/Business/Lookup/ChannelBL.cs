/*
 * Supplies the business logic for the channel lookup on top of the shared lookup base class,
 * overriding only how paged channel queries are filtered. Soft-deleted channels are always
 * dropped. A filter value matches a channel when it appears in the channel's name, symbol or site
 * URL.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.Common.Pagination;
using Application.IBusiness.Common;
using LinqKit;



namespace Cyvato.Soldaro.Application.Business.Lookup
{
    public class ChannelBL : LookUpBusinessCommon<TbChannel, ChannelDto,ChannelEditDto, PaginationParam>, IChannelBL
    {
        public ChannelBL(ICommonUOW commonUOW, 
            IMapper mapper, 
            IGeneralResponseMessageService responseMessageService, 
            IStringLocalizerCustom localizer, 
            ICurrentUser currentUser, 
            IClockService clockService) :
            base(commonUOW.ChannelRepo, mapper, responseMessageService, localizer, currentUser, clockService)
        {
        }

        public override void Filter(ref IQueryable<TbChannel> entities, PaginationParam paginationParam)
        {
            var filterQuery = PredicateBuilder.New<TbChannel>(true);
            filterQuery.And(channel => !channel.IsDeleted);

            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                // The three matches are joined with OR inside one And. For a filter value of
                // "shop", a channel with that text only in its site URL still passes, but a
                // deleted channel never does.
                filterQuery.And(channel => channel.ChannelName.Contains(paginationParam.FilterValue)
                || channel.Symbol.Contains(paginationParam.FilterValue)
                || channel.SiteUrl.Contains(paginationParam.FilterValue));
            }
            entities = entities.Where(filterQuery);
        }
    }
}
