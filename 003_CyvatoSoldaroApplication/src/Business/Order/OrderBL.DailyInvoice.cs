/*
 * Stamps audit fields on a task entity and builds per-day summaries from invoice data.
 * CalculateDailyData takes one day's order group and sums the Net of that day's invoices.
 * GetInvoiceCountByDate counts the invoices created on a summary's date. Both query
 * _context.TbInvoices directly.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure.Data;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        protected void LogRowRegister(ref TaskMaster entity)
        {
            // The clock is read once, so the creation and last-modification times are identical.
            var now = _clockService.Now;
            entity.CreationTime = entity.LastModificationTime = now;
            entity.CreatorId = entity.LastModifierId = _currentUser.Id;
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _currentUser.RemoteIpAddress;
        }
        /// <summary>
        /// Both amounts sum Net over invoices whose OrderCode is in the group's codes.
        /// UnrealizedRevenue subtracts the fixed 27000 from that sum, so a Net total of 30000 gives
        /// 3000.
        /// </summary>
        private DailyOrderInvoiceDto CalculateDailyData((DateTime Date, int TotalOrders, List<int> OrderCodes) group)
        {
            var daiilyAppLoose = 27000;
            return new DailyOrderInvoiceDto
            {
                Date = group.Date,
                TotalOrders = group.TotalOrders,
                TotalInvoiceAmount = _context.TbInvoices
                    .Where(invoice => group.OrderCodes.Contains(invoice.OrderCode))
                    .Sum(invoice => invoice.Net),

                UnrealizedRevenue = _context.TbInvoices
                    .Where(invoice => group.OrderCodes.Contains(invoice.OrderCode))
                    .Sum(invoice => invoice.Net) - daiilyAppLoose
            };
        }
        /// <summary>
        /// Only the calendar day of CreatedDate is compared. If item.Date carries a time of day, no
        /// invoice matches.
        /// </summary>
        private int GetInvoiceCountByDate(DailyOrderInvoiceDto item)
        {
            return _context.TbInvoices
                .Count(invoice => item.Date == invoice.CreatedDate.Date);
        }
    }
}
