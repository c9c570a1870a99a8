using Cyvato.Soldaro.Core.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.BasicData
{
    /// <summary>
    /// The table name comes from nameof, so renaming the class renames the table.
    /// </summary>
    [Table(nameof(GeneralSetting), Schema = "BasicData")]
    public class GeneralSetting : BaseEntity
    {
        // قيمة بادئة المهام 
        public string TaskPerfix { get; set; }

        // قيمة بادئة الطلبية
        public string OrderPerfix { get; set; }

        // نص رسالة الزيارة
        public string VisitMessage { get; set; }

        // نص رسالة التقديرات
        public string ReviewMessage { get; set; }

        // نص رسالة المتابعة
        public string RecallMessage { get; set; }

        // نص رسالة شكوى
        public string CompainMessage { get; set; }

        //نص رسالة الفاتورة والطلبية والتأكيد
        public string ConfirmOrderMessage { get; set; }

        // الفواتير نص رسالة الطلبية
        public string InvoiceMessageWithDiscount { get; set; }
        /// <summary>
        /// The counterpart of InvoiceMessageWithDiscount; both are non-nullable strings.
        /// </summary>
        public string InvoiceMessageWithOutDiscount { get; set; }

        // الضريبة
        public decimal Tax { get; set; }
        // هدف الطلبيات بالأيام العادية
        public decimal? OrderTargetNormal { get; set; }

        // هدف الطلبيات بالعطل الأسبوعية و الرسمية
        public decimal? OrderTargetHoliday { get; set; }


        // تحديد ارسال الفواتير الى الأودو
        public bool SendInvoiceOdoo { get; set; }

        // روابط الأودو العاملة
        public string? OdooAuthUrl { get; set; }
        /// <summary>
        /// Optional endpoints; each one may be null.
        /// </summary>
        public string? OdooCustomerUrl { get; set; }
        public string? OdooInvoiceUrl { get; set; }
        public string? OdooProductUrl { get; set; }

        /// <summary>
        /// The reference point is stored as strings and must be parsed before any distance is
        /// worked out from it.
        /// </summary>
        public string? ReferencePointLat { get; set; }
        public string? ReferencePointLong { get; set; }
        // is Visit Arrived Location Approved
        public bool? IsVisitArriveLocation { get; set; } = false;
        /// <summary>
        /// Nullable, so code reading it must handle a missing buffer.
        /// </summary>
        public int? DistanceBuffer { get; set; }
        /// <summary>
        /// Defaults to true on new instances, while IsVisitArriveLocation defaults to false.
        /// </summary>
        public bool SalesOrderApproval { get; set; } = true;
    }
}
