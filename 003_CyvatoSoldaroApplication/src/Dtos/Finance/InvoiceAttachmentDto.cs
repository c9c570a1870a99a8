/*
 * Stored invoice attachment returned as Id, file path and name.
 */
namespace Cyvato.Soldaro.Application.Dtos.Finance
{
    public class InvoiceAttachmentDto
    {
        public int Id { get; set; }
        public string? Path { get; set; }
        public string? Name { get; set; }
    }
}
