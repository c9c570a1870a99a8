/*
 * Filter for truck queries: record id, actual visit date, client name, store, region, a from-to
 * date range and truck status, all optional except Id.
 */
using System;
using Cyvato.Soldaro.Core.Entities.Sales;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class TruckGetParam
    {
        public int Id { get; set; }
        public DateTime? AcutalVisitDate { get; set; }
        public string? ClientName { get; set; }
        public int? StoreId { get; set; }
        public int? RegionId { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public TrunckStatus? Status { get; set; }
    }
}
