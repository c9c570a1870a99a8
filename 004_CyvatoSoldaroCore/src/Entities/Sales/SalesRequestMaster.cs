using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales;
/// <summary>
/// Client's sales request before it becomes an offer; it can be linked to an approval request and a
/// visit.
/// </summary>
[Table("SalesRequestMasters", Schema = "Sales")]
public class SalesRequestMaster : BaseEntity
{
    public int ClientId { get; set; }
    public int? ClientLocationId { get; set; }
    public DateTime ClientVisitDate { get; set; }
    public DateTime? AcutalVisitDate { get; set; }
    /// <summary>
    /// Totals have no default, so they start at zero, unlike the offer's TotalQuantity of one.
    /// </summary>
    public decimal TotalQuantity { get; set; }
    public decimal TotalDiscount { get; set; }
    public decimal TotalAddDiscount { get; set; }
    public decimal TotalTax { get; set; }
    /// <summary>
    /// Optional percent discount, kept apart from TotalAddDiscount and its type.
    /// </summary>
    public decimal? DiscountPercentage { get; set; }
    public DiscountType TotalAddDiscountType { get; set; }
    public decimal TotalPriceBeforVAT { get; set; }
    /// <summary>
    /// VAT defaults to 15 percent; for example, 1000 before VAT gives 150 tax and 1150 net.
    /// </summary>
    public decimal VAT { get; set; } = 15;
    public decimal NetPrice { get; set; }
    public string? Notes { get; set; }
    public string? Terms { get; set; }
    public int? SalsePersonId { get; set; }
    public TbEmployee SalsePerson { get; set; }
    public virtual List<SalesRequestDetail>? SalesRequestDetails { get; set; }
    public virtual TbAgent Client { get; set; }
    public virtual TbAgentLocation ClientLocation { get; set; }
    public string? ChangeQuantityMessage { get; set; }
    public DateTime? DateChangeQuantityMessage { get; set; }
    public int? StoreId { get; set; }
    public Store Store { get; set; }
    public int? ApprovalRequestId { get; set; }
    public virtual ApprovalRequest ApprovalRequest { get; set; }
    /// <summary>
    /// Nullable, so a request may have no status yet.
    /// </summary>
    public SalesRequestStatus? SalesRequestStatus { get; set; }
    /// <summary>
    /// Optional link to the plan visit during which the request was taken.
    /// </summary>
    public int? VisitId { get; set; }
    public virtual RepresentativeVisitPlanDetail Visit { get; set; }
}
