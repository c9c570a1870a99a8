/*
 * Read shape of a customer request: the edit fields without the uploads, with stored document
 * paths, display names beside ClientGroupId, CustomerSize and CityId, and review and sync details.
 * Its Status is a RequestStatus, a different enum type from the RequestPersonStatus used when
 * editing and filtering, so assigning one directly to the other needs an explicit cast.
 */
using Core.Common;
using Cyvato.Soldaro.Application.Dtos.CRM;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;

namespace Cyvato.Soldaro.Application.Dtos.CustomerRequest
{
    public class CustomerRequestGetDto:BaseEntityGetTrace
    {
        public long? NumberMunicipalLicense { get; set; }
        public string? CustomerName { get; set; }
        public string? CommercialRegistrationNumber { get; set; }
        public string? GraduateNumber { get; set; }
        public string? PrimaryPhoneNumber { get; set; }
        public int ClientGroupId { get; set; }
        public string? ClientGroupName { get; set; }

        public CustomerSize CustomerSize { get; set; }
        /// <summary>
        /// CustomerSize is returned three ways: as the enum, as a name and as a value string.
        /// </summary>
        public string? CustomerSizeName { get; set; }
        public string? CustomerSizeValue{ get; set; }
        public string? CurrentLocation { get; set; }
        public string? ExternalPhotoPath { get; set; }
        public string? BuildingNumber { get; set; }
        public string? SubNumber { get; set; }
        public string? PostalCode { get; set; }
        public string? District { get; set; }
        public string? CityName { get; set; }
        public int CityId { get; set; }
        public string? TaxNumber { get; set; }
        public string? Lng { get; set; }
        public string? Lat { get; set; }
        public string? CommercialRegisterPath { get; set; }
        public string? MunicipalLicensePath { get; set; }
        public string? NationalAddressProofPath { get; set; }
        public string? OwnerIdPath { get; set; }
        public string? VATCertificatePath { get; set; }
        public string? DealAgreementPath { get; set; }
        public RequestStatus Status { get; set; }
        /// <summary>
        /// StatusValue carries text beside the Status enum; RejectReason has no counterpart on the
        /// edit input, and ApprovalDetails from the edit input is not returned here.
        /// </summary>
        public string? StatusValue { get; set; }
        public string? RejectReason { get; set; }
        public DateTime? OdooSyncDate { get; set; }
        public string? OdooReference { get; set; }
        public int? VisitId { get; set; }
    }
}
