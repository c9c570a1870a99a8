/*
 * Read shape of a client collection, adding Serial, client and payment type names, and sync state
 * to the stored fields.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class ClientCollectionGetDto:BaseEntityGetTrace
    {
    
      
        public int? Serial { get; set; }
        public int ClientId { get; set; }
        public string ClientName { get; set; } 
        public int PaymentTypeId { get; set; } 
        public string PaymentTypeName{ get; set; } 
        public decimal Cost { get; set; }
        public string? Notes { get; set; }
        public string? Path { get; set; }
        /// <summary>
        /// IsSyncOdoo is a nullable bool, so it can read as true, false or unset, with a nullable
        /// SyncDate beside it.
        /// </summary>
        public bool? IsSyncOdoo { get; set; }
        public int? VisitId { get; set; }
        public DateTime? SyncDate { get; set; }

        public string? DepositNumber { get; set; }
        public string? ChequeNumber { get; set; }
        public string? BankName { get; set; }

    }
}
