/*
 * Models an invoice header in Finance.InvoicesMaster: totals, discount, tax, net, paid amount, due
 * date and status. It is linked to a client, an optional sales order and an offer order. Payments
 * and attachments hang off it, and each child holds InvoiceMasterId.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Dtos.message;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Finance
{
    [Table("InvoicesMaster", Schema = "Finance")]
    public class InvoiceMaster : BaseEntity
    {
        public decimal Total { get; set; }
        public virtual TbAgent Client { get; set; }
        public int ClientId { get; set; }
        public decimal Tax { get; set; }
        public decimal Net { get; set; }
        public decimal TotalDiscount { get; set; }
        public string Notes { get; set; }
        public int? SalesOrderId { get; set; }
        public virtual SalesOrderReceivedMaster? SalesOrder { get; set; }
        /// <summary>
        /// OfferOrderId is a required integer, while SalesOrderId above is optional.
        /// </summary>
        public int OfferOrderId { get; set; }
        public virtual OfferOrderMaster? OfferOrder { get; set; }
        public bool IsSync { get; set; }
        public DateTime? LastDateSync { get; set; }
        /// <summary>
        /// PaidAmount is its own column and is not computed from InvoicePayments here.
        /// </summary>
        public decimal PaidAmount { get; set; }
        public DateTime? DueDate { get; set; }
        public InvoiceStatus Status { get; set; }
        public List<InvoicePayment>? InvoicePayments { get; set; }
        public List<InvoiceMasterAttachment>? Attachments { get; set; }
    }
    /// <summary>
    /// Attachments derive from BaseId only, so they have an Id but no audit or soft-delete fields,
    /// and Size is optional.
    /// </summary>
    [Table("InvoiceMasterAttachments", Schema = "Finance")]
    public class InvoiceMasterAttachment : global::Core.Common.BaseId
    {
        public string Path { get; set; }
        public string Name { get; set; }
        public long? Size { get; set; }
        public int InvoiceMasterId { get; set; }
        public InvoiceMaster? InvoiceMaster { get; set; }
    }
}
