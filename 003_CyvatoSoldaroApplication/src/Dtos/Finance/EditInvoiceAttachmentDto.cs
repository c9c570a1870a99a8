/*
 * Uploads a list of files against the order given by OrderId; the list may be null.
 */
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class EditInvoiceAttachmentDto
    {
        public int OrderId { get; set; }
        public List<IFormFile>? Attachmens { get; set; }
    }
}
