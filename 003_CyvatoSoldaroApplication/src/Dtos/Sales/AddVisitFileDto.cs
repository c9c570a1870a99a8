/*
 * Request shapes for attaching an uploaded file to a visit or to a visit category, and for linking
 * a category to a visit by id.
 */
using Cyvato.Soldaro.Core.Common;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class AddVisitFileDto
    {
        public int VisitId { get; set; }
        public IFormFile File { get; set; }
    }



    public class AddVisitategoryFileDto
    {
        public int VisitCategoryId { get; set; }
        public IFormFile File { get; set; }
    }

    public class AddCategoryDto
    {
        public int VisitId { get; set; }

        public int CategoryId { get; set; }
    }
}
