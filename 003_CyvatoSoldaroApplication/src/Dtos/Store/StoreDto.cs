/*
 * Read and edit shapes for a store, with Arabic and English names and two flags, IsActive and
 * IsMain. The edit form adds a nullable Id.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class StoreDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool IsActive { get; set; }
        public bool IsMain { get; set; }

    }
    public class EditStoreDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool IsActive { get; set; }
        public bool IsMain { get; set; }

    }
}
