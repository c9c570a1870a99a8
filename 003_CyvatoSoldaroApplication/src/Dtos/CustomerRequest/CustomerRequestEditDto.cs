/*
 * Form input for a customer request, carrying registration, address, tax and location text along
 * with uploaded documents. Each document appears twice, as an IFormFile for a new upload and as a
 * string path, so one request can carry a new file, an existing path, or both. ClientGroupId and
 * CityId are plain ints and bind as 0 when omitted.
 */
using Core.Common;
using Cyvato.Soldaro.Application.Dtos.CRM;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.CustomerRequest
{
    public class CustomerRequestEditDto:IBaseIdNullable
    {
        public int? Id { get; set; }
        public string? CustomerName { get; set; }
        public string? CommercialRegistrationNumber { get; set; }
        public string? GraduateNumber { get; set; }
        public string? PrimaryPhoneNumber { get; set; }
        public int ClientGroupId { get; set; }
        public CustomerSize CustomerSize { get; set; }
        /// <summary>
        /// NumberMunicipalLicense is a nullable long rather than a string, so only whole numbers
        /// within the long range bind to it.
        /// </summary>
        public long? NumberMunicipalLicense { get; set; }
        public string? CurrentLocation { get; set; }
        /// <summary>
        /// ExternalPhoto pairs with ExternalPhotoPath below, the same file-and-path pattern used by
        /// the six other documents in this class.
        /// </summary>
        public IFormFile? ExternalPhoto { get; set; }
        public string? ExternalPhotoPath { get; set; }
        public string? BuildingNumber { get; set; }
        public string? SubNumber { get; set; }
        public string? PostalCode { get; set; }
        public string? District { get; set; }
        public int CityId { get; set; }
        public string? TaxNumber { get; set; }
        public IFormFile? CommercialRegister {  get; set; }
        public string? CommercialRegisterPath { get; set; }
        public IFormFile? MunicipalLicense { get; set; }
        public string? MunicipalLicensePath { get; set; }
        public IFormFile? NationalAddressProof { get; set; }
        public string? NationalAddressProofPath { get; set; }
        public IFormFile? OwnerId { get; set; }
        public string? OwnerIdPath { get; set; }
        public IFormFile? VATCertificate { get; set; }
        public string? VATCertificatePath { get; set; }
        public IFormFile? DealAgreement { get; set; }
        public string? DealAgreementPath { get; set; }
        /// <summary>
        /// Lng and Lat are kept as strings, so no numeric format is enforced here.
        /// </summary>
        public string? Lng { get; set; }
        public string? Lat { get; set; }
        public string? ApprovalDetails { get; set; }
        public int? VisitId { get; set; }
        /// <summary>
        /// Defaults to UnderReview when the caller does not send a status.
        /// </summary>
        public RequestPersonStatus Status { get; set; } = RequestPersonStatus.UnderReview;



    }
}
