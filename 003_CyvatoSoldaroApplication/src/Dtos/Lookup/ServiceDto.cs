/*
 * Shapes for services, store items and their categories: a full read shape, a list row, an edit
 * shape with uploads, per-unit prices, the store listing ServiceStoreDto, filters and small code
 * and name pairs. Platforms come back as Platform values in ServiceDto and as names in
 * ServiceListDto, and are sent as ServicePlatForm entries. The edit shapes take images as optional
 * IFormFile uploads, while the read shapes return an ImageUrl and, for services, a list of
 * ServiceImagePath.
 */
using Application.Common.Pagination;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.Lookup
{
    public class ServiceDto : BaseLookupEntityGetDto
    {
        public int ServiceCode { get; set; }
        public int ServiceCategoryCode { get; set; }
        public string? ServiceName { get; set; }
        public decimal Price { get; set; }
        public string? Notes { get; set; }
        public int TimeCount { get; set; }
        public int? ServiceTypeCode { get; set; }
        public string? Description { get; set; }
        public string? ImageUrl { get; set; }
        public bool IsMostWanted { get; set; }
        /// <summary>
        /// Discount is held as text, unlike the decimal Price.
        /// </summary>
        public string? Discount { get; set; }
        public string? DescriptionAr { get; set; }
        public string? ShortDescriptionAr { get; set; }
        public string? ShortDescriptionEn { get; set; }
        public ServicePublish ServicePublish { get; set; }
        public bool IsStore { get; set; }
        public string? SKU { get; set; }
        public int? RefId { get; set; }
        public List<Platform> ServicePlatForms { get; set; }
        /// <summary>
        /// Images lists extra pictures as id and path pairs, apart from the single ImageUrl above.
        /// </summary>
        public List<ServiceImagePath> Images { get; set; }
        public List<ServiceUnitDto> ServiceUnits { get; set; }
    }

    /// <summary>
    /// A list row: the publish state and platforms as names.
    /// </summary>
    public class ServiceListDto : BaseLookupEntityGetDto
    {
        public int ServiceCode { get; set; }
        public int ServiceCategoryCode { get; set; }
        public string? ServiceName { get; set; }
        public decimal Price { get; set; }
        public string? ImageUrl { get; set; }
        public bool IsStore { get; set; }
        public string? SKU { get; set; }
        public string? ServicePublishName { get; set; }
        public List<string> ServicePlatFormsName { get; set; }
    }

    public class ServiceEditDto
    {
        /// <summary>
        /// ServiceCode is a nullable field of the edit shape itself, unlike most lookup edit shapes
        /// here, which carry no code at all.
        /// </summary>
        public int? ServiceCode { get; set; }
        public int ServiceCategoryCode { get; set; }
        public string? ServiceName { get; set; }
        public decimal Price { get; set; }
        public string? Notes { get; set; }
        public int TimeCount { get; set; }
        public int? ServiceTypeCode { get; set; }
        public string? Description { get; set; }
        public bool IsMostWanted { get; set; }
        public string? Discount { get; set; }
        public string? DescriptionAr { get; set; }
        public string? ShortDescriptionAr { get; set; }
        public string? ShortDescriptionEn { get; set; }
        public ServicePublish ServicePublish { get; set; }
        public bool IsStore { get; set; }
        public string? SKU { get; set; }
        public int? RefId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Image is one optional upload and Images an optional list of uploads. Both bind only from
        /// a multipart/form-data request.
        /// </summary>
        public IFormFile? Image { get; set; }
        public List<IFormFile>? Images { get; set; }
        /// <summary>
        /// Both lists start empty, so a body that omits them yields no platforms and no units
        /// rather than null.
        /// </summary>
        public List<ServicePlatForm> ServicePlatForms { get; set; } = new();
        public List<ServiceUnitDto> ServiceUnits { get; set; } = new();
    }

    /// <summary>
    /// Pairs an item with a LargeUnitId, an integer ConversionFactor and that unit's own Price.
    /// Because the factor is an int, a fractional conversion cannot be held.
    /// </summary>
    public class ServiceUnitDto
    {
        public int Id { get; set; }
        public int ItemId { get; set; }
        public int LargeUnitId { get; set; }
        public int ConversionFactor { get; set; }
        public decimal Price { get; set; }
    }

    public class ServiceImagePath
    {
        public int Id { get; set; }
        public string Path { get; set; }
    }

    /// <summary>
    /// A minimal code, name and price triple for a service.
    /// </summary>
    public class ServiceDeopDown
    {
        public int Code { get; set; }
        public string? Name { get; set; }
        public decimal Price { get; set; }
    }

    /// <summary>
    /// A store item as the order screens list it, with its units and their prices.
    /// </summary>
    public class ServiceStoreDto
    {
        public int Id { get; set; }
        public string? name { get; set; }
        public string sku { get; set; }
        public string? description { get; set; }
        public string? categoryName { get; set; }
        public int categoryId { get; set; }
        public string display { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// PriceOld has no null state, so a row without an old price holds 0.
        /// </summary>
        public decimal PriceOld { get; set; }
        public string? image { get; set; }
        public bool IsStore { get; set; }
        public int quantity { get; set; }
        public int unitId { get; set; }
        /// <summary>
        /// stock and status are free strings here, not enums.
        /// </summary>
        public string stock { get; set; }
        public string status { get; set; }
        /// <summary>
        /// Each unit carries its own price and priceOld beside the row-level Price and unitId.
        /// </summary>
        public IEnumerable<UnitListDto> Units { get; set; }
        public bool isSelected { get; set; }
        public bool isFree { get; set; }
    }

    /// <summary>
    /// IsStoreItem is a plain bool, so it is false when not sent, unlike the nullable filters
    /// beside it.
    /// </summary>
    public class ServiceParam : PaginationParam
    {
        public int? ServiceCategoryId { get; set; }
        public ServicePublish? ServicePublish { get; set; }
        public bool? IsActive { get; set; }
        public string? SKU { get; set; }
        public Platform? Platform { get; set; }
        public bool IsStoreItem { get; set; }
    }

    /// <summary>
    /// A filter over a list of category codes plus optional client group and client ids, with no
    /// paging.
    /// </summary>
    public class ServiceParamDto
    {
        public List<int> serviceCategoryCodes { get; set; }
        public int? clientGroupId { get; set; }
        public int? clientId { get; set; }
    }

    /// <summary>
    /// Carries only the Id of the record involved.
    /// </summary>
    public class SyncDto
    {
        public int Id { get; set; }
    }

    public class ServiceCategoryDto : BaseLookupEntityGetDto
    {
        public int ServiceCategoryCode { get; set; }
        public string? ServiceCategoryName { get; set; }
        public string? Notes { get; set; }
        public string? ImageUrl { get; set; }
        public bool IsItemStore { get; set; }
        public int? RefId { get; set; }
    }

    /// <summary>
    /// Image is an optional upload, and the edit shape has no code of its own.
    /// </summary>
    public class ServiceCategoryEditDto
    {
        public string? ServiceCategoryName { get; set; }
        public string? Notes { get; set; }
        public bool IsItemStore { get; set; }
        public int? RefId { get; set; }
        public bool IsActive { get; set; }
        public IFormFile? Image { get; set; }
    }

    /// <summary>
    /// Paging plus the single IsStoreItem flag, which is false when omitted.
    /// </summary>
    public class ServiceDtoParam : PaginationParam
    {
        public bool IsStoreItem { get; set; }
    }
}
