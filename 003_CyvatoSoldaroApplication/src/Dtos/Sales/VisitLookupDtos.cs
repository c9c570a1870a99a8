/*
 * Holds the lookup tables used on visits, each as a read class, an edit class and sometimes a
 * paging class. Visit types, objectives, cancel reasons and reschedule reasons share Arabic and
 * English names, an active flag and, for most of them, a colour. Visit categories differ: they tie
 * a visit to a service category with a quantity and a picture, and their edit shape carries the
 * picture itself as an uploaded file.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    /// <summary>
    /// NameAr and NameEn are non-nullable strings with no default, so each entry is meant to carry
    /// both language names.
    /// </summary>
    public class VisitTypeDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Color { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditVisitTypeDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Color { get; set; }
        public bool IsActive { get; set; }
    }

    public class VisitTypeParam : PaginationParam
    {
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        public string? Color { get; set; }
        public bool? IsActive { get; set; }
    }

    /// <summary>
    /// Unlike the type and reason lookups, objectives carry no Color field.
    /// </summary>
    public class VisitObjectiveDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditVisitObjectiveDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public bool IsActive { get; set; }
    }

    public class VisitObjectiveParam : PaginationParam
    {
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        public bool? IsActive { get; set; }
    }

    /// <summary>
    /// A visit objective chosen for one planned visit.
    /// </summary>
    public class EditVisitObjectivePlanDto
    {
        public int VisitObjectiveId { get; set; }
    }

    /// <summary>
    /// Cancel reasons and reschedule reasons have read and edit shapes but no paging parameter
    /// class, unlike visit types and objectives.
    /// </summary>
    public class VisitCancelReasonDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Color { get; set; }
        public bool IsActive { get; set; }
    }

    public class VisitCancelReasonEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Color { get; set; }
        public bool IsActive { get; set; }
    }

    public class VisitRescheduleReasonDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Color { get; set; }
        public bool IsActive { get; set; }
    }

    public class VisitRescheduleReasonEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string? Color { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// A service category shown during a visit, with the picture taken of it.
    /// </summary>
    public class VisitCategoryDto : BaseEntityGetTrace
    {
        public int VisitId { get; set; }
        public int ServiceCategoryId { get; set; }
        public string? ServiceCategoryName { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Path locates the stored picture and is set on reads. The edit shape sends the file
        /// itself instead of a path.
        /// </summary>
        public string? Path { get; set; }
    }

    /// <summary>
    /// An Id of 0 registers a new row; File, when sent, replaces the stored picture.
    /// </summary>
    public class EditVisitCategoryDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int VisitId { get; set; }
        public int ServiceCategoryId { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// IFormFile is the ASP.NET Core upload type, so this class has to be bound from multipart
        /// form data rather than from a JSON body. A null File means no new picture is sent.
        /// </summary>
        public IFormFile? File { get; set; }
    }

    public class VisitCategoryParam : PaginationParam
    {
        public int? VisitId { get; set; }
    }
}
