/*
 * Read shape of a client review action: trace fields from BaseEntityGetTrace plus the two names
 * and the active flag.
 */
using Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewActionDoingGetDto:BaseEntityGetTrace
    {
        public string NameAr { get; set; } = null!;
        public string NameEn { get; set; } = null!;
        public bool IsActive { get; set; }
    }
}
