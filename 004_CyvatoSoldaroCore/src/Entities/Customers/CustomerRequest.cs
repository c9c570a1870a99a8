/*
 * Stores a customer registration request in Request.CustomerRequests. It holds company identity
 * numbers, phone, client group, size and status, location as text coordinates, national-address
 * parts, and file paths for supporting documents. It links to a city, a client group and
 * optionally a representative visit, and keeps an Odoo sync date and reference next to a rejection
 * reason.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Cyvato.Soldaro.Core.Entities.Customers
{
    [Table("CustomerRequests", Schema = "Request")]
    public class CustomerRequest : BaseEntity
    {
        public string CustomerName { get; set; }
        public string CommercialRegistrationNumber { get; set; }
        public string TaxNumber { get; set; }
        public string GraduateNumber { get; set; }
        public string PrimaryPhoneNumber { get; set; }
        public int ClientGroupId { get; set; }
        public CustomerSize CustomerSize { get; set; }
        public RequestPersonStatus Status { get; set; }
        public string CurrentLocation { get; set; }
        /// <summary>
        /// Longitude and latitude are strings, so parsing and range checks fall to whoever reads
        /// them.
        /// </summary>
        public string Lng { get; set; }
        public string Lat { get; set; }
        public string ExternalPhotoPath { get; set; }
        public string BuildingNumber { get; set; }
        public string SubNumber { get; set; }
        public string PostalCode { get; set; }
        public string District { get; set; }
        public int CityId { get; set; }
        /// <summary>
        /// The municipal license number is a nullable long, while the other identifiers are held as
        /// strings.
        /// </summary>
        public long? NumberMunicipalLicense { get; set; }
        public string CommercialRegisterPath { get; set; }
        public string MunicipalLicensePath { get; set; }
        public string NationalAddressProofPath { get; set; }
        public string OwnerIdPath { get; set; }
        public string VATCertificatePath { get; set; }
        public string DealAgreementPath { get; set; }
        public string RejectReason { get; set; }
        /// <summary>
        /// A null OdooSyncDate means no sync date has been recorded.
        /// </summary>
        public DateTime? OdooSyncDate { get; set; }
        public string OdooReference { get; set; }


        public TbCity City { get; set; }
        public ClientGroup ClientGroup { get; set; }

		/// <summary>
		/// VisitId is nullable, so a request need not belong to a visit.
		/// </summary>
		public int? VisitId { get; set; }

		public virtual RepresentativeVisitPlanDetail? Visit { get; set; }
	}
}
