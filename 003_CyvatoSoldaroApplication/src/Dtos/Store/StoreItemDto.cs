/*
 * Read and edit shapes for store items and their unit pairs. StoreItemDto returns an item with its
 * store, item group, quantities, image path and StoreItemUnitDto rows. EditStoreItemDto takes the
 * same core fields, an uploaded file and EditStoreItemUnitDto rows. Each unit row links a large
 * unit and a small unit through an integer ConversionFactor.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class StoreItemDto : BaseEntityGetTrace
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public int MinimumQuantity { get; set; }
        public int Quantity { get; set; }
        public string? ImagePath { get; set; }
        public int StoreId { get; set; }
        public string StoreNameAr { get; set; }
        public string StoreNameEn { get; set; }
        public int ItemGroupId { get; set; }
        public string? ItemGroupNameAr { get; set; }
        public string? ItemGroupNameEn { get; set; }
        public List<StoreItemUnitDto> StoreItemUnits { get; set; }
    }

    public class EditStoreItemDto : IBaseIdNullable
    {

        public int? Id { get; set; }
        public int StoreId { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public int Quantity { get; set; }
        public int MinimumQuantity { get; set; }
        public string? ImagePath { get; set; }
        /// <summary>
        /// IFormFile is the ASP.NET Core type for an uploaded file, so this property is filled from
        /// a multipart form request rather than from JSON. ImagePath sits beside it as a plain
        /// string.
        /// </summary>
        public IFormFile? File { get; set; }
        public int? ItemGroupId { get; set; }
        public List<EditStoreItemUnitDto> StoreItemUnits { get; set; }
    }

    public class StoreItemUnitDto
    {

        public int Id { get; set; }

        public int StoreItemId { get; set; }

        public string StoreItemNameEn { get; set; }
        public string StoreItemNameAr { get; set; }
        public int LargeUnitId { get; set; }
        public string LargeUnitNameEn { get; set; }
        public string LargeUnitNameAr { get; set; }
        public int SmallUnitId { get; set; }
        public string SmallUnitNameEn { get; set; }
        public string SmallUnitNameAr { get; set; }
        /// <summary>
        /// Defaults to 1 when not supplied, here and in EditStoreItemUnitDto.
        /// </summary>
        public int ConversionFactor { get; set; } = 1;

    }

    public class EditStoreItemUnitDto : BaseIdNullable
    {

        public int LargeUnitId { get; set; }


        public int SmallUnitId { get; set; }

        public int ConversionFactor { get; set; } = 1;
    }
}
