/*
 * Input for saving a client review action with its two name fields and an active flag.
 */
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewActionDoingEditDto:IBaseIdNullable
    {
        public int? Id { get; set; }
        /// <summary>
        /// NameAr and NameEn are non-nullable but start as null through null!, so nothing here
        /// forces a value.
        /// </summary>
        public string NameAr { get; set; } = null!;
        
        public string NameEn { get; set; } = null!;
        
        public bool IsActive { get; set; }
    }
}
