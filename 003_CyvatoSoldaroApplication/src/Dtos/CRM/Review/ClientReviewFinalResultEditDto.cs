/*
 * Editable definition of a review final result: bilingual names, a color and a score range from
 * ScoreFrom to ScoreTo.
 */
using Cyvato.Soldaro.Core.Common;
namespace Cyvato.Soldaro.Application.Dtos.CRM.Review
{
    public class ClientReviewFinalResultEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; } = null!;
        public string NameEn { get; set; } = null!;
        public string? Note { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Both bounds are required ints and read 0 when left unset.
        /// </summary>
        public int ScoreFrom { get; set; }
        public int ScoreTo { get; set; }
        public string Color { get; set; } = null!;
    }
}
