using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Dto;
using Cyvato.Soldaro.Core.Dtos.message;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Finance
{
    [Table("ClientCollections", Schema = "Finance")]
    public class ClientCollection : BaseEntity
    {
        public int ClientId { get; set; }
        public TbAgent Client { get; set; }
        public int PaymentTypeId { get; set; }
        public TbPaymentType PaymentType { get; set; }
        public decimal Cost { get; set; }

        public string? Notes { get; set; }
        public string? Path { get; set; }
        /// <summary>
        /// Nullable bool, so null, false and true are three separate states; a filter on false
        /// skips null rows.
        /// </summary>
        public bool? IsSyncOdoo { get; set; }
        public DateTime? SyncDate { get; set; }
        public string? DepositNumber { get; set; }
        public string? ChequeNumber { get; set; }
        public string? BankName { get; set; }
        public int? UserConfirmId { get; set; }
        public TbUser UserConfirm { get; set; }
        public DateTime? DateConfirm { get; set; }

        /// <summary>
        /// Nullable, so a collection row can exist with no serial.
        /// </summary>
        public int? Serial { get; set; }

        /// <summary>
        /// Optional link; a collection does not have to come from a visit.
        /// </summary>
        public virtual int? VisitId { get; set; }

        public virtual RepresentativeVisitPlanDetail? Visit { get; set; }
        /// <summary>
        /// New instances start at false, but the column still accepts null.
        /// </summary>
        public bool? IsNotificationSent { get; set; } = false;
    }
}
