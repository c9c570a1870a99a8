/*
 * One status change of an offer order: the old and new OfferOrderStatus with a text form of each,
 * on top of the traced base entity.
 */
namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class OfferOrderHistoryDto : global::Core.Common.BaseEntityGetTrace
    {

        public int OfferOrderId { get; set; }

        public Core.Entities.Sales.OfferOrderStatus OldStatus { get; set; }


        public string OldStatusValue { get; set; }


        public Core.Entities.Sales.OfferOrderStatus NewStatus { get; set; }
        public string NewStatusValue { get; set; }
    }
}
