/*
 * Handles payment types through the generic lookup base, which gets the payment-type repository
 * from the unit of work and the standard pagination parameters; the only logic specific to payment
 * types is the list filter.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.IBusiness.Lookup;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Application.Common.Pagination;
using LinqKit;
using System.Linq;
using Application.IBusiness.Common;

namespace Cyvato.Soldaro.Application.Business.Lookup
{
    public class PaymentTypeBL : LookUpBusinessCommon<TbPaymentType, PaymentTypeDto, PaymentTypeEditDto, PaginationParam>, IPaymentTypeBL
    {

        public PaymentTypeBL(ICommonUOW commonUOW, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService) : base(commonUOW.PaymentTypeRepo, mapper, responseMessageService, localizer, currentUser, clockService)
        {
        }

        /// <summary>
        /// Always drops soft-deleted rows, and when FilterValue is not empty keeps only types whose
        /// name contains it; for example, FilterValue "ar" keeps a type named "Card".
        /// </summary>
        public override void Filter(ref IQueryable<TbPaymentType> entities, PaginationParam paginationParam)
        {
            var predicateAnd = PredicateBuilder.New<TbPaymentType>(true);

            predicateAnd.And(paymentType => !paymentType.IsDeleted);
            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                predicateAnd.And(paymentType => paymentType.PaymentTypeName.Contains(paginationParam.FilterValue));
            }
            // Reassigns through ref, so the narrowed query replaces the one the caller passed in.
            entities = entities.Where(predicateAnd);
        }
    }
}
