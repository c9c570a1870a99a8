/*
 * Exposes invoice operations under api/Invoice: saving from form data, searching and checking
 * invoices, listing team services and order payments, reading by order or invoice code, and
 * sending an invoice. Each action passes its bound route value or request object to IInvoiceBL and
 * returns the result with Ok, so failures reported inside that result still carry status 200.
 * Apart from the injected service, no state is kept between calls.
 */
using Cyvato.Soldaro.Application.Dtos.Invoice;
using Cyvato.Soldaro.Application.IBusiness;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.WebApi.Controllers.Lookup
{
    [Route("api/[controller]")]
    [ApiController]
    public class InvoiceController : ControllerBase
    {
        private readonly IInvoiceBL _InvoiceService;

        public InvoiceController(IInvoiceBL Invoice)
        {
            _InvoiceService = Invoice;
        }


        /// <summary>
        /// Because of [FromForm], the input is read from a form-encoded or multipart body, not
        /// JSON.
        /// </summary>
        [HttpPost("SaveInvoice")]
        public async Task<IActionResult> SaveInvoice([FromForm] InvoiceEditDto InvoiceEditDto)
        {
            var response = await _InvoiceService.SaveInvoiceAsync(InvoiceEditDto);
            return Ok(response);
        }


        /// <summary>
        /// Like the other POST queries here, [ApiController] binds the search parameters from the
        /// JSON body.
        /// </summary>
        [HttpPost("GetInvoices")]
        public async Task<IActionResult> GetInvoices(InvoiceMainParam param)
        {
            var response = await _InvoiceService.Get(param);
            return Ok(response);
        }


        [HttpPost("GetTeamServices")]
        public async Task<IActionResult> GetTeamServices(TeamServicesParam param)
        {
            var response = await _InvoiceService.GetTeamServices(param);
            return Ok(response);
        }

        [HttpPost("GetCheckInvoice")]
        public async Task<IActionResult> GetCheckInvoice(InvoiceCheckParam param)
        {
            var response = await _InvoiceService.GetCheckInvoice(param);
            return Ok(response);
        }

        [HttpGet("GetOrderServiceAndPayment/{orderCode}")]
        public IActionResult GetOrderServiceAndPayment(int orderCode)
        {
            var response = _InvoiceService.GetOrderServiceAndPaymentAsync(orderCode);
            return Ok(response);
        }

        /// <summary>
        /// [AllowAnonymous] lets this action run without an authenticated user, even where
        /// authorization applies to other actions. The order code must parse as an integer.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("GetByCode/{orderCode}")]
        public async Task<IActionResult> GetByCode(int orderCode)
        {
            var response = await _InvoiceService.GetInvoiceAsync(orderCode);
            return Ok(response);
        }



        /// <summary>
        /// The URL and the service call both use an invoice code; the method name plays no part in
        /// routing because the template is explicit.
        /// </summary>
        [HttpGet("GetByInvoiceCode/{invoiceCode}")]
        public async Task<IActionResult> GetByOrderCode(int invoiceCode)
        {
            var response = await _InvoiceService.GetInvoiceByInvoiceCodeAsync(invoiceCode);
            return Ok(response);
        }

        #region Payment of orders

        [HttpPost("GetOrderPayments")]
        public async Task<IActionResult> GetOrderPayments(OrderPaymentParam pagination)
        {
            var response = await _InvoiceService.GetOrderPayments(pagination);
            return Ok(response);
        }
        /// <summary>
        /// The second argument is always false, so callers of this endpoint cannot change it.
        /// </summary>
        [HttpPost("SendInvoice/{code}")]
        public async Task<IActionResult> SendInvoice(int code)
        {
            var response = await _InvoiceService.SendInvoice(code, false);
            return Ok(response);
        }
        #endregion
    }
}
