/*
 * Carries the editable general settings as one flat object: prefix and message texts, a tax rate,
 * optional order targets, a reference point, and the SendInvoiceOdoo switch with its URLs. It
 * implements IBaseIdNullable with a nullable Id, so an instance may carry no key.
 */
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.BasicData
{
    public class GeneralSettingEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }

        /// <summary>
        /// The null! initializer only silences nullable warnings; the property is still null until
        /// a value is assigned.
        /// </summary>
        public string TaskPerfix { get; set; } = null!;

        public string OrderPerfix { get; set; } = null!;

        public string VisitMessage { get; set; } = null!;

        public string ReviewMessage { get; set; } = null!;

        public string RecallMessage { get; set; } = null!;

        public string CompainMessage { get; set; } = null!;

        public string ConfirmOrderMessage { get; set; } = null!;

        public string InvoiceMessageWithDiscount { get; set; } = null!;

        public string InvoiceMessageWithOutDiscount { get; set; } = null!;

        public decimal Tax { get; set; }

        public decimal? OrderTargetNormal { get; set; }

        public decimal? OrderTargetHoliday { get; set; }

        public string? ReferencePointLat { get; set; } = null!;

        public string? ReferencePointLong { get; set; } = null!;

        public bool SendInvoiceOdoo { get; set; }
        public string? OdooAuthUrl { get; set; }
        public string? OdooCustomerUrl { get; set; }
        public string? OdooInvoiceUrl { get; set; }
        public string? OdooProductUrl { get; set; }
        /// <summary>
        /// An instance created without setting this keeps true, unlike SendInvoiceOdoo, which
        /// defaults to false.
        /// </summary>
        public bool SalesOrderApproval { get; set; } = true;
    }
}
