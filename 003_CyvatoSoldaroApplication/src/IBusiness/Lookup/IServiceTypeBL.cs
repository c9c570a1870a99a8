/*
 * Service type look-up contract that adds no members and inherits all of ILookUpBusinessCommon,
 * paged with PaginationParam.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

public interface IServiceTypeBL : ILookUpBusinessCommon<TbServiceType, ServiceTypeDto, ServiceTypeEditDto, PaginationParam> { }
