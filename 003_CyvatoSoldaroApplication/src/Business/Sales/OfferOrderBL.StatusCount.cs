/*
 * Counts the non-deleted offer orders in each status for the current user. It narrows one query by
 * the user's role and user type, then reads every count in a single grouped query. Returns zeros
 * when nothing matches.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public partial class OfferOrderBL : EntitiesBusinessCommon<OfferOrderMaster, OfferOrderDto, EditOfferOrderDto, OfferOrderParam>, IOfferOrderBL
    {
        public async Task<GeneralResponse> GetStatusCount()
        {
            // AsNoTracking suits this read-only query, since no loaded entity is changed or saved.
            var q = _commonUOW.OfferOrderMasterRepo.GetAll(a => !a.IsDeleted).AsNoTracking();

            //حالة التسجيل
            if (_iRolePermission.CheckRoleFound("salesOrder.viewByCreate"))
            {
                // The filters below stack rather than replace each other. A user with both the
                // create and sales-manager roles sees only their own orders that are under review.
                q = q.Where(o => o.CreatorId == _currentUser.Id);
            }
            //مشرف المبيعات

            if (_iRolePermission.CheckRoleFound("salesOrder.viewBySalesManager"))
            {
                // With this filter active, every count except UnderReview and All comes out zero,
                // because only under-review orders remain.
                q = q.Where(o => (int)o.OfferOrderStatus == (int)OfferOrderStatus.UnderReview);
            }
            //مندوب المبيعات
            if (_iCurrentUser.UserType == UserType.SalesPerson && _iRolePermission.CheckRoleFound("salesOrder.viewByAssign"))
            {
                // This filter applies only when the user type and the permission both match.
                // Either one alone leaves the query unchanged.
                q = q.Where(o => o.SalsePersonId == _currentUser.EmployeeId);
            }
            //بائع التجزئة
            if (_iCurrentUser.UserType == UserType.StoreKepper && _iRolePermission.CheckRoleFound("salesOrderStore.viewByAssign"))
            {
                q = q.Where(o => o.StoreId == _currentUser.StoreId);
            }
            // Grouping on the constant 1 puts all filtered rows into one group, so all the counts
            // come back from one database round trip. If no row matches, there is no group and d
            // is null.
            var d = await q.GroupBy(a => 1).Select(g => new
            {
                Draft = g.Count(a => (int)a.OfferOrderStatus == (int)OfferOrderStatus.Draft),
                Pending = g.Count(a => (int)a.OfferOrderStatus == (int)OfferOrderStatus.Pending),
                UnderReview = g.Count(a => (int)a.OfferOrderStatus == (int)OfferOrderStatus.UnderReview),
                Approved = g.Count(a => (int)a.OfferOrderStatus == (int)OfferOrderStatus.Approved),
                Assign = g.Count(a => (int)a.OfferOrderStatus == (int)OfferOrderStatus.Assign),
                Cancel = g.Count(a => (int)a.OfferOrderStatus == (int)OfferOrderStatus.Cancel),
                RepareOrder = g.Count(a => (int)a.OfferOrderStatus == (int)OfferOrderStatus.Approved || (int)a.OfferOrderStatus == (int)OfferOrderStatus.RepareOrder),
                Finished = g.Count(a => (int)a.OfferOrderStatus == (int)OfferOrderStatus.Finished),
                ChangeQuantity = g.Count(a => (int)a.OfferOrderStatus == (int)OfferOrderStatus.ChangeQuantity),
                All = g.Count(),
            }).FirstOrDefaultAsync();

            // The null-conditional reads with ?? 0 turn an empty result into all-zero counts.
            return _iGeneralResponseMessageService.SuccessMessage(new
            {
                Draft = d?.Draft ?? 0,
                Pending = d?.Pending ?? 0,
                UnderReview = d?.UnderReview ?? 0,
                Approved = d?.Approved ?? 0,
                ChangeQuantity = d?.ChangeQuantity ?? 0,
                Assign = d?.Assign ?? 0,
                RepareOrder = d?.RepareOrder ?? 0,
                Cancel = d?.Cancel ?? 0,
                Finished = d?.Finished ?? 0,
                All = d?.All ?? 0,
            });
        }
    }
}
