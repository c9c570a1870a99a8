/*
 * Shapes for stocking records. StockingMasterDto is the list row built on BaseEntityGetTrace, and
 * StockingMasterGetDto returns one master with its Details lines. StockingMasterEditDto takes the
 * master fields, and StockingDetailEditDto takes one line. The edit master holds no collection of
 * StockingDetailEditDto.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Stores;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class StockingMasterDto: BaseEntityGetTrace
    {
        #region Master 1
        public DateTime Date { get; set; }
        public string? Note { get; set; }
        public StockingStatus StockingStatus { get; set; }
        public string StockingStatusName { get; set; }
        #endregion

    }
    public class StockingMasterGetDto
    {
        #region Master 1
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string? Note { get; set; }
        public StockingStatus StockingStatus { get; set; }
        public string StockingStatusName { get; set; }
        /// <summary>
        /// Not initialized, so it is null unless filled.
        /// </summary>
        public List<StockingDetailGetDto> Details { get; set; }
        #endregion
    }

    public class StockingMasterEditDto: IBaseIdNullable
    {
        public int? Id { get; set; }

        #region Master
        public DateTime Date { get; set; }
        public string? Note { get; set; }
        public StockingStatus StockingStatus { get; set; }
        #endregion
    }
    public class StockingDetailEditDto
    {
        public int StoreItemId { get; set; }
        public decimal StockingQuantity { get; set; }
        public string? Note { get; set; }
    }
    public class StockingDetailGetDto: BaseEntityGetTrace
    {
        public string StoreItemNameEn { get; set; }
        public string StoreItemNameAr { get; set; }
        /// <summary>
        /// StockingQuantity and StoreItemQuantity sit side by side in each row, so both come back
        /// together without another lookup.
        /// </summary>
        public decimal StockingQuantity { get; set; }
        public decimal StoreItemQuantity { get; set; }
        public string? StoreItemImagePath { get; set; }
        public int StoreItemId { get; set; }
        public string? Note { get; set; }
        public int StoreId { get; set; }
    }
}
