/*
 * Paged filter for customer requests, with text fields, a DateFrom to DateTo window, and optional
 * size, status and sales person.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;

namespace Cyvato.Soldaro.Application.Dtos.CustomerRequest
{
    public class CustomerRequestParam:PaginationParam
    {
        public string? CustomerName { get; set; }
        public string? CommercialRegistrationNumber { get; set; }
        public string? GraduateNumber { get; set; }
        public string? PrimaryPhoneNumber { get; set; }
        /// <summary>
        /// ClientGroupId is a plain int, unlike the other ids here, so an omitted value binds as 0
        /// rather than null.
        /// </summary>
        public int ClientGroupId { get; set; }
        public string? ClientGroupNameEn { get; set; }
        public string? ClientGroupNameAr { get; set; }
        public CustomerSize? CustomerSize { get; set; }
        public string? CurrentLocation { get; set; }
        public int?  SalesPersonId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string? BuildingNumber { get; set; }
        public string? SubNumber { get; set; }
        public string? PostalCode { get; set; }
        public string? District { get; set; } 
        public string? CityName { get; set; }
        /// <summary>
        /// Status uses RequestPersonStatus, the same enum as the edit input, not the RequestStatus
        /// of the read shape.
        /// </summary>
        public RequestPersonStatus? Status { get; set; }

        public string? RejectReason { get; set; }
        public DateTime? OdooSyncDate { get; set; }
        public string? OdooReference { get; set; }
    }
}
