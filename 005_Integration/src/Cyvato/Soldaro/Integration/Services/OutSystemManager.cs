/*
 * Sends products and service invoices from the local database to an external HTTP API. Each public
 * call loads the first stored OutSystem row and builds the endpoint as Domain plus a path. It then
 * fetches a bearer token through GetTokenAsync, posts the JSON body and reads the reply. An inner
 * status of 201 or 409 becomes a successful ResultProductDto carrying the remote id. Any other
 * status, and any exception, becomes an error result instead of a throw.
 */
using System.Globalization;
using System.Text;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Integration.Dto.OutSystem;
using Cyvato.Soldaro.Integration.Interfaces;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Integration.Services
{
    public class OutSystemManager : IOutSystemManager
    {
        /// <summary>
        /// Only the first row is ever read, by both public calls.
        /// </summary>
        private readonly IRepositoryApp<OutSystem> _outSystemRepo;
        private readonly IRepositoryApp<TbService> _Service;
        /// <summary>
        /// Its default Authorization header is replaced on each call, so the token request also
        /// carries whichever token was set last.
        /// </summary>
        private readonly HttpClient _httpClient;

        public OutSystemManager(IRepositoryApp<OutSystem> outSystemRepo, HttpClient httpClient, IRepositoryApp<TbService> service)
        {
            _outSystemRepo = outSystemRepo;
            _httpClient = httpClient;
            _Service = service;
        }

        /// <summary>
        /// Posts the product to Domain + ProductUrl and returns the remote product id; failures
        /// come back with IsError set rather than thrown.
        /// </summary>
        public async Task<ResultProductDto> UpdateProduct(CreateProductDto createProductDto)
        {
            try
            {
                // With no configuration row this is null and the next line throws, which the catch
                // turns into an error result.
                var outsystem = await _outSystemRepo.GetAll().FirstOrDefaultAsync();
                // CompanyId is stored as text; int.Parse throws on a non-numeric value, which also
                // ends as an error result.
                createProductDto.company_id = int.Parse(outsystem.CompanyId);
                // Plain concatenation with no separator added, so the slash between host and path
                // must already be in one of the strings.
                var url = outsystem.Domain + outsystem.ProductUrl;
                // An empty token from a failed authentication is still sent as the Bearer value;
                // the API's reply then decides the result.
                var token = await GetTokenAsync(outsystem);
                var content = new StringContent(JsonConvert.SerializeObject(createProductDto), Encoding.UTF8, "application/json");
                _httpClient.DefaultRequestHeaders.Authorization =
                    new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                var response = await _httpClient.PostAsync(url, content);
                var responseString = await response.Content.ReadAsStringAsync();
                var apiResponse = JsonConvert.DeserializeObject<OdooApiResponse>(responseString);

                // Both 201 (created) and 409 (duplicate) count as success and read product_id from
                // the nested result; if that nested object is missing, the access throws and the
                // catch reports it.
                if (apiResponse?.result?.status == 201)
                {
                    // Created successfully
                    return new ResultProductDto
                    {
                        IsSuccess = true,
                        IsUpdate = true,
                        IsError = false,
                        Code = apiResponse.result.result.product_id
                    };
                }
                else if (apiResponse?.result?.status == 409)
                {
                    // Duplicate found, return existing ID
                    return new ResultProductDto
                    {
                        IsSuccess = true,
                        IsUpdate = true,
                        IsError = false,
                        Code = apiResponse.result.result.product_id,
                        Message = apiResponse.result.message
                    };
                }
                else
                {
                    // Covers any other inner status, and replies whose envelope or result
                    // deserialized to null.
                    return new ResultProductDto
                    {
                        IsSuccess = false,
                        IsUpdate = false,
                        IsError = true,
                        Message = apiResponse?.result?.message ?? "Unknown error"
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResultProductDto
                {
                    IsSuccess = false,
                    IsUpdate = false,
                    IsError = true,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Posts {"api_key": ApiKey} to Domain + AuthUrl and returns the nested token. It returns
        /// an empty string when the HTTP status is not a success or no token is present.
        /// </summary>
        private async Task<string> GetTokenAsync(OutSystem outSystem)
        {
            var url = outSystem.Domain + outSystem.AuthUrl;
            var content = new StringContent(JsonConvert.SerializeObject( new {api_key = outSystem.ApiKey}), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(url, content);
            if (response.IsSuccessStatusCode == false)
            {
                var responseString1 = await response.Content.ReadAsStringAsync();
                return "";
            }
            var responseString = await response.Content.ReadAsStringAsync();
            var apiResponse = JsonConvert.DeserializeObject<OdooApiResponseAuth>(responseString);
            return apiResponse?.result?.result ?? string.Empty;

        }
        /// <summary>
        /// Follows the same flow as UpdateProduct against Domain + InvoiceUrl, with the body built
        /// by MapInvoiceService; Code carries the remote invoice_id.
        /// </summary>
        public async Task<ResultProductDto> CreateServiceInvoice(InvoiceExternalDto invoice)
        {
            try
            {
                var outsystem = await _outSystemRepo.GetAll().FirstOrDefaultAsync();
                // Mapping runs before the token request and queries TbService, so its failures are
                // also caught below.
                var dto = MapInvoiceService(invoice);
                var url = outsystem.Domain + outsystem.InvoiceUrl;
                var token = await GetTokenAsync(outsystem);
                var content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
                _httpClient.DefaultRequestHeaders.Authorization =
                    new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                var response = await _httpClient.PostAsync(url, content);
                var responseString = await response.Content.ReadAsStringAsync();
                var apiResponse = JsonConvert.DeserializeObject<OdooApiInvoiceResponse>(responseString);

                // As in UpdateProduct, 201 and 409 both succeed, here reading invoice_id from the
                // nested invoice result.
                if (apiResponse?.result?.status == 201)
                {
                    // Created successfully
                    return new ResultProductDto
                    {
                        IsSuccess = true,
                        IsUpdate = true,
                        IsError = false,
                        Code = apiResponse.result.result.invoice_id
                    };
                }
                else if (apiResponse?.result?.status == 409)
                {
                    // Duplicate found, return existing ID
                    return new ResultProductDto
                    {
                        IsSuccess = true,
                        IsUpdate = true,
                        IsError = false,
                        Code = apiResponse.result.result.invoice_id,
                        Message = apiResponse.result.message
                    };
                }
                else
                {
                    return new ResultProductDto
                    {
                        IsSuccess = false,
                        IsUpdate = false,
                        IsError = true,
                        Message = apiResponse?.result?.message ?? "Unknown error"
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResultProductDto { IsSuccess = false, IsUpdate = false, IsError = true, Message = ex.Message };
            }
        }

        /// <summary>
        /// Builds one line per entry of orderServices, so an empty list gives an empty lines array.
        /// The date is the invoice's calendar date in invariant yyyy-MM-dd form.
        /// </summary>
        public CreateInvoiceServiceDto MapInvoiceService(InvoiceExternalDto dto)
        {
            var response = new CreateInvoiceServiceDto()
            {
                api_id = dto.invoice.OrderCode.ToString(),
                date = dto.invoice.CreatedDate.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                lines = new List<LinesDto>()
            };
            response.payment_url = "https://shop.example/";
            // Adds 64 and then CityApi; with an empty list and the default CityApi, every line
            // gets analytic ids [64, 48].
            dto.EmployeeApi.Add(64);
            dto.EmployeeApi.Add(dto.CityApi);
            foreach (var service in dto.orderServices)
            {
                // Runs one synchronous query per service; null means no matching service or no
                // RefId, and then the local ServiceCode is used as product_id.
                var refId = _Service.GetAll(a => a.ServiceCode == service.ServiceCode).Select(a => a.RefId).FirstOrDefault();  
                // Price becomes a unit price, for example Price 100 with Quantity 3 gives 33.33,
                // and a quantity not above 0 sends the whole Price. Quantity is cast to int,
                // dropping any fraction. Every line shares the invoice-level DiscountAdd (0 when
                // null), tax id 3, the invoice code as label and its own copy of the analytic ids.
                var lines = new LinesDto
                {
                    product_id = refId ?? service.ServiceCode,
                    price = service.Quantity > 0 ? Math.Round(service.Price / service.Quantity.Value, 2) : service.Price,
                    quantity = (int)service.Quantity.Value,
                    discount = dto.invoice.DiscountAdd ?? 0,
                    tax_ids = new List<int>
                    {
                       3
                    },
                    analytic_ids = dto.EmployeeApi.ToList(),
                    label = dto.invoice.InvoiceCode.ToString(),
                };
                response.lines.Add(lines);
            }
            return response;
        }
    }

}
