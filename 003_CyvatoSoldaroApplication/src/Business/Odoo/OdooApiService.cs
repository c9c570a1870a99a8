/*
 * Sends customers, invoices and products to an Odoo HTTP API and obtains the bearer token those
 * calls need. Callers first get a token from GetAuthTokenAsync, then pass it to each create
 * method, which puts it on the client's default headers. Every call reads its endpoint URL from
 * the first general-settings row, and all create methods share one response handler. Failures are
 * logged and reported through the return value, as null or an unsuccessful OdooResponse, instead
 * of being thrown.
 */
using Cyvato.Soldaro.Application.Dtos.Odoo;
using Cyvato.Soldaro.Application.IBusiness.Odoo;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;

namespace Cyvato.Soldaro.Application.Business.Odoo
{
    public class OdooApiService : IOdooApiService
    {
        private readonly HttpClient _httpClient;
        private readonly IConfiguration _config;
        private readonly IOptions<OdooSettings> _settings;
        private readonly ILogger<OdooApiService> _logger;
        private readonly ICommonUOW _commonUOW;

        public OdooApiService(HttpClient httpClient,
            IConfiguration config,
            IOptions<OdooSettings> settings,
            ILogger<OdooApiService> logger,
            ICommonUOW commonUOW)
        {
            _httpClient = httpClient;
            _config = config;
            _settings = settings;
            _logger = logger;
            // The base address comes from configuration, not from the general settings. Relative
            // endpoint URLs read later are resolved against it, and new Uri throws if the key is
            // missing.
            _httpClient.BaseAddress = new Uri(_config["Odoo:BaseUrl"]);
            _httpClient.DefaultRequestHeaders.Accept.Add(
                new MediaTypeWithQualityHeaderValue("application/json"));
            _commonUOW = commonUOW;
        }

        public async Task<string?> GetAuthTokenAsync()
        {
            try
            {
                var request = new { _settings.Value.ApiKey };

                // FirstAsync throws when no settings row exists, and the catch below turns that
                // into a null token.
                var glSet = await _commonUOW.GeneralSettingRepo.FirstAsync();
                var response = await _httpClient.PostAsJsonAsync(glSet.OdooAuthUrl, request);

                if (!response.IsSuccessStatusCode)
                {
                    _logger.LogError("Odoo authentication failed: {StatusCode}", response.StatusCode);
                    return null;
                }

                var result = await response.Content.ReadFromJsonAsync<OdooAuthResultWrapper>();
                // The token sits two levels deep in the reply, under result.result. A missing
                // level gives null rather than an error.
                return result?.result?.result;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting Odoo auth token");
                return null;
            }
        }

        /// <summary>
        /// The token is stored on the client's default headers, not on this single request. It
        /// therefore stays on later requests from this instance until another create call replaces
        /// it.
        /// </summary>
        public async Task<OdooResponse> CreateCustomerAsync(OdooCustomerDto customer, string token)
        {
            try
            {

                // Add token to request headers
                _httpClient.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", token);

                var glSet = await _commonUOW.GeneralSettingRepo.FirstAsync();
                var response = await _httpClient.PostAsJsonAsync(glSet.OdooCustomerUrl, customer);

                return await HandleResponse(response);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error creating Odoo customer");
                return new OdooResponse(false, ex.Message);
            }
        }

        public async Task<OdooResponse> CreateInvoiceAsync(OdooInvoiceDto invoice, string token)
        {
            try
            {
                _httpClient.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", token);
                var glSet = await _commonUOW.GeneralSettingRepo.FirstAsync();
                var response = await _httpClient.PostAsJsonAsync(glSet.OdooInvoiceUrl, invoice);
                return await HandleResponse(response);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error creating Odoo invoice");
                return new OdooResponse(false, ex.Message);
            }
        }

        public async Task<OdooResponse> CreateProductAsync(OdooProductDto product, string token)
        {
            try
            {
                _httpClient.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", token);
                var glSet = await _commonUOW.GeneralSettingRepo.FirstAsync();
                var response = await _httpClient.PostAsJsonAsync(glSet.OdooProductUrl, product);
                return await HandleResponse(response);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error creating Odoo product");
                return new OdooResponse(false, ex.Message);
            }
        }

        /// <summary>
        /// Reads the body first so it can be both logged and returned on failure. A non-success
        /// status gives an unsuccessful response carrying the status code and the raw body.
        /// </summary>
        private async Task<OdooResponse> HandleResponse(HttpResponseMessage response)
        {
            var content = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                _logger.LogError(
                    "Odoo API error: {StatusCode} - {Content}",
                    response.StatusCode, content);

                return new OdooResponse(
                    false,
                    $"API Error: {response.StatusCode}",
                    content);
            }

            try
            {
                // Deserializing to dynamic with System.Text.Json yields a JsonElement. If the body
                // is not valid JSON, for example when it is empty, the call still counts as a
                // success and the raw text is returned instead.
                var data = JsonSerializer.Deserialize<dynamic>(content);
                return new OdooResponse(true, "Success", data);
            }
            catch
            {
                return new OdooResponse(true, "Success", content);
            }
        }
    }
}
