/*
 * Record id plus an optional message for a quantity change request.
 */
namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class RequestChangeQuantityDto
    {
        public int Id { get; set; }
        public string? ChangeQuantityMessage { get; set; }
    }
}
