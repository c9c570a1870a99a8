/*
 * Carries one form post of client company details: text fields, a nullable enum size and eight
 * pairs of document members, each pair being an uploaded file and a string path.
 */
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// The company data a sales person completes for a client, bound from a form: each document
    /// comes as a new file or as the path already stored.
    /// </summary>
    public class AgentSalesEditDto
    {
        /// <summary>
        /// Declared non-nullable with null!, so nothing here guarantees a value, and a post without
        /// it leaves it null.
        /// </summary>
        public string AgentName { get; set; } = null!;
        public string? Mobile { get; set; }
        public string? Email { get; set; }
        /// <summary>
        /// A plain int, so a form that omits it binds 0 rather than null, unlike ClientGroupId.
        /// </summary>
        public int CityCode { get; set; }
        public int? ClientGroupId { get; set; }
        public string? NationalAddress { get; set; }
        public string? VATNumber { get; set; }
        public string? CommercialRegistrationNumber { get; set; }
        public string? GraduateNumber { get; set; }
        public string? PostalCode { get; set; }
        public string? BuildingNumber { get; set; }
        public string? SubNumber { get; set; }
        public string? District { get; set; }
        public CustomerSize? CustomerSize { get; set; }
        /// <summary>
        /// Coordinates are kept as text, so no numeric range is checked here.
        /// </summary>
        public string? Lng { get; set; }
        public string? Lat { get; set; }
        /// <summary>
        /// Each IFormFile is followed by the string path of the same document, and both may be
        /// null.
        /// </summary>
        public IFormFile? ExternalPhoto { get; set; }
        public string? ExternalPhotoPath { get; set; }
        public IFormFile? CommercialRegister { get; set; }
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
        public IFormFile? Logo { get; set; }
        public string? LogoPath { get; set; }
    }
}
