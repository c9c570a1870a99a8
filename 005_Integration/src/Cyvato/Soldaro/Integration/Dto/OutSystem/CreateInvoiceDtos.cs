/*
 * Defines the request and response shapes that OutSystemManager uses to send products and invoices
 * to an external JSON API. MapInvoiceService turns an InvoiceExternalDto into a
 * CreateInvoiceServiceDto with one LinesDto per order service. Newtonsoft serializes the lowercase
 * property names as they are, so they become the JSON keys. Replies are read into the envelope
 * types. Their inner result.status of 201 or 409 decides success, and the outcome is reduced to a
 * ResultProductDto.
 */
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Integration.Dto.OutSystem
{
    /// <summary>
    /// Input to MapInvoiceService, which reads only invoice, orderServices, EmployeeApi and
    /// CityApi.
    /// </summary>
    public class InvoiceExternalDto
    {

        public TbInvoice invoice { get; set; }

        public List<TbInvoiceService> services { get; set; } = new();
        public List<TbOrderService> orderServices { get; set; } = new();

        /// <summary>
        /// MapInvoiceService appends to this list in place, so the caller's list grows each time it
        /// is mapped.
        /// </summary>
        public List<int> EmployeeApi { get; set; } = new();
        /// <summary>
        /// Appended to EmployeeApi as the last analytic id of every line; it stays 48 unless the
        /// caller sets it.
        /// </summary>
        public int CityApi { get; set; } = 48;

    }
    public class CreateInvoiceServiceDto
    {
        public string api_id { get; set; }
        public string date { get; set; }
        /// <summary>
        /// These defaults are what gets sent, because MapInvoiceService sets only api_id, date,
        /// payment_url and lines.
        /// </summary>
        public int partner_id { get; set; } = 1091;
        public int company_id { get; set; } = 1;
        public string currency_name { get; set; } = "SAR";
        public string payment_url { get; set; }

        public List<LinesDto> lines { get; set; }
    }
    public class LinesDto
    {
        public int product_id { get; set; }
        public int quantity { get; set; }
        public decimal discount { get; set; }
        public List<int> tax_ids { get; set; }
        public List<int> analytic_ids { get; set; }
        public decimal price { get; set; }
        public string label { get; set; }
        public string payment_url { get; set; }

    }
    /// <summary>
    /// Returned by both manager calls; Code carries the remote product or invoice id on success.
    /// </summary>
    public class ResultProductDto
    {
        public bool IsSuccess { get; set; }
        public bool IsUpdate { get; set; }
        public bool IsError { get; set; }
        public string? Message { get; set; }
        public int? Code { get; set; }
    }
    public class ResultInvoiceSucessDto
    {
        public bool success { get; set; }
        public bool status { get; set; }
        public bool IsError { get; set; }
        public string? Message { get; set; }
        public int? Code { get; set; }
    }
    public class OdooApiResponse
    {
        public string jsonrpc { get; set; }
        public object id { get; set; }
        /// <summary>
        /// The status inside this object, not the HTTP status, drives the branches in
        /// UpdateProduct.
        /// </summary>
        public OdooResult result { get; set; }

    }
    public class OdooApiInvoiceResponse
    {
        public string jsonrpc { get; set; }
        public object id { get; set; }
        public OdooResultInvoice result { get; set; }

    }

    public class OdooResult
    {
        public bool success { get; set; }
        public int status { get; set; }
        public string error { get; set; }
        public string message { get; set; }
        public DuplicateInfo result { get; set; }
        public object id { get; set; }
    }
    public class OdooResultInvoice
    {
        public bool success { get; set; }
        public int status { get; set; }
        public string error { get; set; }
        public string message { get; set; }
        public InvoiceInfoDto result { get; set; }
        public object id { get; set; }
    }
    public class OdooResultAuth
    {
        public bool success { get; set; }
        public int status { get; set; }
        public string error { get; set; }
        public string message { get; set; }
        public string result { get; set; }
        public object id { get; set; }
    }
}
