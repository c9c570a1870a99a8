/*
 * Declares an external API client whose create calls take a token string, of the same type
 * GetAuthTokenAsync returns, alongside the payload DTO.
 */
using Cyvato.Soldaro.Application.Dtos.Odoo;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.IBusiness.Odoo;

public interface IOdooApiService
{
    Task<string> GetAuthTokenAsync();
    /// <summary>
    /// Each create call receives the token explicitly rather than holding it internally.
    /// </summary>
    Task<OdooResponse> CreateCustomerAsync(OdooCustomerDto customer, string token);
    Task<OdooResponse> CreateInvoiceAsync(OdooInvoiceDto invoice, string token);
    Task<OdooResponse> CreateProductAsync(OdooProductDto product, string token);
}
