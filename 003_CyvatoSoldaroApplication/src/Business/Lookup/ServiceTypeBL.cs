/*
 * Provides the service type lookup through the shared lookup base, supplying the service type
 * repository and overriding only the listing filter, which drops soft-deleted rows and optionally
 * matches names.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using LinqKit;
using cl = Cyvato.Soldaro.Application.Common.Messages.Labels;
using Application.Common.Pagination;
using Application.IBusiness.Common;

namespace Cyvato.Soldaro.Application.Business.Lookup;

public class ServiceTypeBL : LookUpBusinessCommon<TbServiceType, ServiceTypeDto, ServiceTypeEditDto, PaginationParam>, IServiceTypeBL
{
    private readonly ICommonUOW _commonUOW;

    public ServiceTypeBL(ICommonUOW commonUOW, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService)
        : base(commonUOW.ServiceTypeRepo, mapper, responseMessageService, localizer, currentUser, clockService)
    {
        _commonUOW = commonUOW;
    }

    public override void Filter(ref IQueryable<TbServiceType> entities, PaginationParam paginationParam)
    {

        // The predicate starts as true, so with no filter value only the deleted flag narrows the
        // rows; And updates the starter in place.
        ExpressionStarter<TbServiceType> filters = PredicateBuilder.New<TbServiceType>(true);
        filters.And(serviceType => !serviceType.IsDeleted);

        if (!string.IsNullOrEmpty(paginationParam.FilterValue))
        {
            // Applied only for a non-empty FilterValue; Contains is a substring match, e.g. "ele"
            // matches any name containing those letters.
            filters.And(serviceType => serviceType.ServiceTypeName.Contains(paginationParam.FilterValue));
        }

        entities = entities.Where(filters);

    }
}
