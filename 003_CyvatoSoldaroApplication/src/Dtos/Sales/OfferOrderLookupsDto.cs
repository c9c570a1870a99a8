/*
 * Bundles option lists for offer-order screens. Statuses and discount types are EnumDto lists, and
 * client and item groups are BaseMainListDto lists. None are initialized, so each is null until
 * filled.
 */
using Core.Common.Dto;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class OfferOrderLookupsDto
    {
        public List<EnumDto> OfferOrderStatuses { get; set; }
        public List<EnumDto> DiscountTypes { get; set; }
        public List<BaseMainListDto> ClientGroups { get; set; }
        public List<BaseMainListDto> ItemGroups { get; set; }
    }
}
