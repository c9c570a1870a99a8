/*
 * Counts offer orders with status values 32, 30 and 100 for chart data, limited to the orders the
 * current user may see. GetOrderChartInfoAsync builds a query, narrows it by permission and
 * user-type checks, counts all three statuses in one database query and returns them in a success
 * response.
 */
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Core.Entities.Sales;
using Microsoft.Data.SqlClient;
using Cyvato.Soldaro.Core.Common.Exceptions;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Enums;
using System.Data;
using System.Net;
using AutoMapper;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Sales
{

    public partial class OfferOrderBL : EntitiesBusinessCommon<OfferOrderMaster,
        OfferOrderDto, EditOfferOrderDto, OfferOrderParam>, IOfferOrderBL
    {
        public async Task<GeneralResponse> GetOrderChartInfoAsync()
        {
            // Soft-deleted rows are dropped before any scoping, and AsNoTracking fits this
            // read-only count.
            var query = _commonUOW.OfferOrderMasterRepo.GetAll(a => !a.IsDeleted).AsNoTracking();

            // Each matching permission adds another Where, so several permissions together narrow
            // the set and never widen it.
            if (_iRolePermission.CheckRoleFound("salesOrder.viewByCreate"))
                query = query.Where(o => o.CreatorId == _currentUser.Id);

            if (_iRolePermission.CheckRoleFound("salesOrder.viewBySalesManager"))
                query = query.Where(o => (int)o.OfferOrderStatus == 20);

            // Assignment scoping needs both the user type and the permission; the permission alone
            // adds no filter.
            if (_iCurrentUser.UserType == UserType.SalesPerson && _iRolePermission.CheckRoleFound("salesOrder.viewByAssign"))
                query = query.Where(o => o.SalsePersonId == _currentUser.EmployeeId);

            if (_iCurrentUser.UserType == UserType.StoreKepper && _iRolePermission.CheckRoleFound("salesOrderStore.viewByAssign"))
                query = query.Where(o => o.StoreId == _currentUser.StoreId);

            // Grouping on a constant puts every row in one group, so all three counts come from
            // one query; an empty set gives no group and a null result.
            var result = await query
             .GroupBy(a => 1)
             .Select(g => new
             {
                 RepareOrder = g.Count(a => (int)a.OfferOrderStatus == 32),
                 StoreDeliveryOrder = g.Count(a => (int)a.OfferOrderStatus == 30),
                 Return = g.Count(a => (int)a.OfferOrderStatus == 100)
             })
             .FirstOrDefaultAsync();
            // A null result becomes zeros, so the response always has all three fields.
            var response = _iGeneralResponseMessageService.SuccessMessage(new
            {
                RepareOrder = result?.RepareOrder ?? 0,
                StoreDeliveryOrder = result?.StoreDeliveryOrder ?? 0,
                Return = result?.Return ?? 0
            }, "", (short)HttpStatusCode.OK);
            return response;
        }
    }
}
