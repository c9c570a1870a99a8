/*
 * Mirrors the editable general settings for reading, deriving from BaseEntityGetTrace instead of
 * declaring an Id. The file also defines TbCityGetDto, a separate flat record for a city.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.BasicData
{
    public class GeneralSettingGetDto : BaseEntityGetTrace
    {
        public string TaskPerfix { get; set; } = null!;

        public string OrderPerfix { get; set; } = null!;

        public string VisitMessage { get; set; } = null!;

        public string ReviewMessage { get; set; } = null!;

        public string RecallMessage { get; set; } = null!;

        public string CompainMessage { get; set; } = null!;

        public string ConfirmOrderMessage { get; set; } = null!;

        public string InvoiceMessageWithDiscount { get; set; } = null!;

        public string InvoiceMessageWithOutDiscount { get; set; } = null!;

        /// <summary>
        /// Tax is a non-nullable decimal, so an unset value reads as 0, while the two order targets
        /// below are nullable and can be absent.
        /// </summary>
        public decimal Tax { get; set; }

        public decimal? OrderTargetNormal { get; set; }

        public decimal? OrderTargetHoliday { get; set; }

        /// <summary>
        /// Coordinates are held as text rather than numbers, and both start null despite the null!
        /// initializer.
        /// </summary>
        public string? ReferencePointLat { get; set; } = null!;

        public string? ReferencePointLong { get; set; } = null!;

        public bool SendInvoiceOdoo { get; set; }
        public string? OdooAuthUrl { get; set; }
        public string? OdooCustomerUrl { get; set; }
        public string? OdooInvoiceUrl { get; set; }
        public string? OdooProductUrl { get; set; }
        public bool SalesOrderApproval { get; set; } = true;
    }

    /// <summary>
    /// Unrelated to the settings above; it has both IsActive and IsDeleted, so a city can be
    /// inactive without being deleted.
    /// </summary>
    public class TbCityGetDto
    {

        public int CityCode { get; set; }
        public string? CityName { get; set; }
        public string? Notes { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Left unset, this reads as DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }
    }
}
