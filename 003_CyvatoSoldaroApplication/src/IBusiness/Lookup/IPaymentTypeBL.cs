/*
 * Payment type look-up contract that adds no members and takes all of ILookUpBusinessCommon, paged
 * with PaginationParam.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

public interface IPaymentTypeBL : ILookUpBusinessCommon<TbPaymentType, PaymentTypeDto, PaymentTypeEditDto, PaginationParam> { }
