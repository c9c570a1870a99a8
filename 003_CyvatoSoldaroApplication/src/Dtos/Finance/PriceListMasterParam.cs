/*
 * Paged price list filter by client, group, name, notes, date window, and a nullable IsActive that
 * can be left unset.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class PriceListMasterParam: PaginationParam
    {
        public int? ClientId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string? Name { get; set; }
        public bool? IsActive { get; set; }
        public string? Notes { get; set; }
        public int? ClientGroupId { get; set; }
    }
}
