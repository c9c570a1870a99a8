/*
 * Paged filter for client collections by client, payment type, date window, region, city, group,
 * sales person and payment details.
 */
using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class ClientCollectionParam:PaginationParam
    {
        /// <summary>
        /// Every filter in this class is nullable, so each one can be left out of a request.
        /// </summary>
        public int? ClientId { get; set; }
        public int? PaymentTypeId { set; get; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string? Name { get; set; }
        public string? Notes { get; set; }
        public int? ClientGroupId { get; set; }
        public int? CityId { set; get; }
        public int? SalesPersonId { set; get; } 
public int? RegionId { get; set; }

        public string? DepositNumber { get; set; }
        public string? ChequeNumber { get; set; }
        public string? BankName { get; set; }        
    }
}
