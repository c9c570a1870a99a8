/*
 * Read model for lookup records, carrying an active flag and creation and update audit stamps; the
 * update stamps are nullable.
 */
namespace Cyvato.Soldaro.Core.Common.Dto
{
    public class BaseLookupEntityGetDto
    {
        public bool IsActive { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime? UpdatedDate { get; set; }

        public int CreatedBy { get; set; }

        public int? UpdatedBy { get; set; }
    }
}
