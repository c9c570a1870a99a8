/*
 * Shapes for one client's visit combined with that client's financial figures, a separate
 * financial-only block, and a filter for visit details by status, date range and client name.
 * Every value in the combined and financial shapes is nullable, so either part can be returned
 * empty.
 */
using Cyvato.Soldaro.Core.Entities.Sales;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    // DTO for combined data return
    public class ClientVisitDetailsDto
    {
        public int? VisitId { get; set; }
        public string ClientName { get; set; }
        public DateTime? VisitDate { get; set; }
        public VisitStatus? VisitStatus { get; set; }
        /// <summary>
        /// Text form of VisitStatus carried beside the enum; nothing here keeps the two in step, so
        /// whoever fills one must also fill the other.
        /// </summary>
        public string VisitStatusValue { get; set; }

        // Financial data, e.g. CreditLimit, CurrentDebt, etc.
        public decimal? CreditLimit { get; set; }
        public decimal? CurrentDebt { get; set; }
        public decimal? DueInvoices { get; set; }
        public decimal? OverdueInvoices { get; set; }
        public DateTime? LastPurchaseDate { get; set; }
    }

    // DTO for Financial Data
    public class FinancialData
    {
        public decimal? CreditLimit { get; set; }
        public decimal? CurrentDebt { get; set; }
        public decimal? DueInvoices { get; set; }
        public decimal? OverdueInvoices { get; set; }
        public DateTime? LastPurchaseDate { get; set; }
    }

    public class VisitDetailsFilterParam
    {
        public VisitStatus? Status { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string? ClientName { get; set; }
    }
}
