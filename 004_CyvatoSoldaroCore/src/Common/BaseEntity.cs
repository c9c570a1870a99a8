using Core.Common;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;


namespace Cyvato.Soldaro.Core.Common
{
    /// <summary>
    /// Takes Id from BaseId and adds soft delete, creator and modifier ids, device IPs and times.
    /// The times are nullable, so rows may have none.
    /// </summary>
    public class BaseEntity : global::Core.Common.BaseId, IBaseEntity, IBaseId
    {
        /// <summary>
        /// ip جهاز من تم استخدامه أثناء إضافة العنصر
        /// </summary>
        public string? IPDeviceCreaded { get; set; }

        /// <summary>
        /// ip جهاز من تم استخدامه أثناء التعديل على العنصر
        /// </summary>
        public string? IPDeviceLastEdit { get; set; }

        /// <summary>
        /// حالة الحذف
        /// </summary>
        public bool IsDeleted { get; set; }


        /// <summary>
        /// وقت الإنشاء
        /// </summary>
        public DateTime? CreationTime { get; set; }

        /// <summary>
        /// تاريخ آخر تعديل
        /// </summary>
        public DateTime? LastModificationTime { get; set; }

        /// <summary>
        /// الغني أنشأ العنصر
        /// </summary>
        public int? CreatorId { get; set; }

        /// <summary>
        /// الغني قام بآخر تعديل
        /// </summary>
        public int? LastModifierId { get; set; }



        /// <summary>
        /// Both point to TbUser and pair with LastModifierId and CreatorId by EF Core naming
        /// convention.
        /// </summary>
        public TbUser LastModifier { get; set; }
        public TbUser Creator { get; set; }
    }

    /// <summary>
    /// Like BaseId, but the Id may be null.
    /// </summary>
    public class BaseIdNullable : IBaseIdNullable
    {
        public int? Id { get; set; }
    }
    /// <summary>
    /// Has no Id. Unlike BaseEntity, CreatedDate and CreatedBy are non-nullable, so an unset
    /// CreatedDate reads DateTime.MinValue.
    /// </summary>
    public class BaseLookupEntity
    {
        public bool IsDeleted { get; set; }
        public bool IsActive { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public int CreatedBy { get; set; }
        public int? UpdatedBy { get; set; }
    }
    public class ReportParam
    {
        /// <summary>
        /// Non-nullable dates read DateTime.MinValue when not set.
        /// </summary>
        public System.DateTime DateTo { get; set; }

        public System.DateTime DateFrom { get; set; }

        public string DepartmentFingerId { get; set; }
        public string DepartmentId { get; set; }
        public int? FingerNumber { get; set; }
        public string NationalNumber { get; set; }

        public string Name { get; set; }
        public string OrderType { get; set; }
    }
}
