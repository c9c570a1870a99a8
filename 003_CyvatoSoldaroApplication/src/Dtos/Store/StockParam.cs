/*
 * Paging filters for stocking lists. StockParam takes a nullable date range and a status name.
 * StockDetailParam takes item names, a nullable StockingQuantity and a note.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Stores;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class StockParam: PaginationParam
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string? StockingStatusName { get; set; }
    }
    public class StockDetailParam: PaginationParam
    {
        public string StoreItemNameEn { get; set; }
        public string StoreItemNameAr { get; set; }
        public decimal? StockingQuantity { get; set; }
        public string? Note { get; set; }
    }
}
