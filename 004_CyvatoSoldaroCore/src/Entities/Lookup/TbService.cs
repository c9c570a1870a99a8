/*
 * Defines the service entity and a small result shape. TbService carries catalog data for one
 * service: code, category, price, time count, descriptions, publishing state, images and
 * platforms. It also holds the reverse collections for cart, evaluation, invoice, offer, order and
 * pending rows. GetAvailableTime_Result holds only a work-time code and its text, with the same
 * names as two TbWorkTime columns.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Entities.Evaluation;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System.Collections.Generic;
using System.Linq;

namespace Cyvato.Soldaro.Core.Entities.Lookup
{
    public partial class TbService : BaseLookupEntity
    {
        public int ServiceCode { get; set; }

        public int ServiceCategoryCode { get; set; }

        public string? ServiceName { get; set; }

        public decimal Price { get; set; }

        public string? Notes { get; set; }

        public int TimeCount { get; set; }

        public int? ServiceTypeCode { get; set; }
        public string? Description { get; set; }
        public string? ImageUrl { get; set; }
        public bool IsMostWanted { get; set; }

        /// <summary>
        /// Discount is stored as text, not a number, so any arithmetic with Price must parse it
        /// first.
        /// </summary>
        public string? Discount { get; set; }

        public string? DescriptionAr { get; set; }

        public string? ShortDescriptionAr { get; set; }
        public string? ShortDescriptionEn { get; set; }

        public ServicePublish ServicePublish { get; set; }

        public bool IsStore { get; set; } = false;

        /// <summary>
        /// PlatFrom is a free-text field, separate from the typed Platform values held in
        /// ServicePlatForms.
        /// </summary>
        public string? PlatFrom { get; set; } 
        public string? SKU { get; set; }

        public int? RefId { get; set; }

        /// <summary>
        /// null! only silences the nullable warning; both navigations declared this way are null on
        /// a new service until set or loaded.
        /// </summary>
        public virtual TbServiceCategory ServiceCategoryCodeNavigation { get; set; } = null!;

        public virtual ICollection<ServiceUnit> ServiceUnits { get; set; } = new List<ServiceUnit>();
        /// <summary>
        /// ServicePlatForms has no initializer, unlike the collections around it, so it is null on
        /// a new TbService.
        /// </summary>
        public virtual ICollection<ServicePlatForm> ServicePlatForms { get; set; }

        public virtual ICollection<TbAgentCartService> TbAgentCartServices { get; set; } = new List<TbAgentCartService>();

        public virtual ICollection<TbEvaluationService> TbEvaluationServices { get; set; } = new List<TbEvaluationService>();

        public virtual ICollection<TbInvoiceService> TbInvoiceServices { get; set; } = new List<TbInvoiceService>();

        public virtual ICollection<TbOfferService> TbOfferServices { get; set; } = new List<TbOfferService>();

        public virtual ICollection<TbOrderService> TbOrderServices { get; set; } = new List<TbOrderService>();

        public virtual ICollection<TbPending> TbPendings { get; set; } = new List<TbPending>();

        public virtual ICollection<ServiceImage> ServiceImages { get; set; } = new List<ServiceImage>();


        public virtual TbServiceType ServiceTypeCodeNavigation { get; set; } = null!;
    }
    public partial class GetAvailableTime_Result
    {
        public int WorkTimeCode { get; set; }
        public string WorkTime { get; set; } = null!;
    }

}
