/*
 * Exposes invoice operations under api/InvoiceMaster, covering payments, soft deletion,
 * attachments, agent profiles, listing, order completion and PDF printing. Every action delegates
 * to the injected IInvoiceMasterBL and returns its result as a 200 response, except Print, which
 * sends the result back as a file. The class-level Authorize attribute makes every action require
 * an authenticated user, and only GetAll adds a named policy on top.
 */
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Application.IBusiness.Finance;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class InvoiceMasterController : ControllerBase
    {
        private readonly IInvoiceMasterBL _InvoiceMasterService;

        public InvoiceMasterController(IInvoiceMasterBL InvoiceMasterService)
        {
            _InvoiceMasterService = InvoiceMasterService;
        }

        /// <summary>
        /// The C# method is named Register but is reached only through the AddPaymentToInvoice
        /// route. It binds the same EditInvoicePaymentDto from form data as EditPayment, so only
        /// the route decides which service method runs.
        /// </summary>
        [HttpPost("AddPaymentToInvoice")]
        public async Task<IActionResult> Register([FromForm] EditInvoicePaymentDto paymentDto)
        {
            var result = await _InvoiceMasterService.AddPaymentToInvoice(paymentDto);
            return Ok(result);
        }

        [HttpPost("EditPayment")]
        public async Task<IActionResult> EditPayment([FromForm] EditInvoicePaymentDto paymentDto)
        {
            var result = await _InvoiceMasterService.EditPayment(paymentDto);
            return Ok(result);
        }

        [HttpDelete("DeletePaymentSoftById/{id}")]
        public async Task<IActionResult> DeletePaymentSoftById(int id)
        {
            var result = await _InvoiceMasterService.DeletePaymentSoftById(id);
            return Ok(result);
        }

        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var result = await _InvoiceMasterService.DeleteSoftById(id);
            return Ok(result);
        }

        /// <summary>
        /// imagePath comes from a single route segment, so the value cannot contain an unencoded
        /// slash.
        /// </summary>
        [HttpDelete("DeleteAttachmentByPath/{imagePath}")]
        public async Task<IActionResult> DeleteAttachmentByPath(string imagePath)
        {
            var result = await _InvoiceMasterService.RemoveAttachmentAsync(imagePath);
            return Ok(result);
        }

        /// <summary>
        /// Unlike the other actions, GetById calls the service synchronously and returns its result
        /// without awaiting anything.
        /// </summary>
        [HttpGet("{id}")]
        public IActionResult GetById(int id)
        {
            var result =  _InvoiceMasterService.GetById(id);
            return Ok(result);
        }

        [HttpGet("GetAgentProfile/{agentId}")]
        public async Task<IActionResult> GetAgentProfile(int agentId)
        {
            var result = await _InvoiceMasterService.GetAgentProfileAsync(agentId);
            return Ok(result);
        }

        [HttpGet("GetInvoiceAttachments/{invoiceMasterId}")]
        public async Task<IActionResult> GetInvoiceAttachments(int invoiceMasterId)
        {
            var result = await _InvoiceMasterService.GetInvoiceAttachments(invoiceMasterId);
            return Ok(result);
        }
        [HttpGet("GetInvoiceAttachmentsByOrder/{invoiceMasterId}")]
        public async Task<IActionResult> GetInvoiceAttachmentsByOrder(int invoiceMasterId)
        {
            var result = await _InvoiceMasterService.GetInvoiceAttachmentsByOrder(invoiceMasterId);
            return Ok(result);
        }
        /// <summary>
        /// GetAll is a POST on the bare route that reads its filter from the request body. It is
        /// the only action here that also demands the salesInvoices.view policy.
        /// </summary>
        [HttpPost]
        [Authorize(Policy = "salesInvoices.view")]
        public async Task<IActionResult> GetAll([FromBody] InvoiceMasterParam param)
        {
            var result = await _InvoiceMasterService.Get(param);
            return Ok(result);
        }

        [HttpPost("FinishOrder")]
        public async Task<IActionResult> FinishOrder([FromForm] EditInvoiceAttachmentDto attachment)
        {
            var result = await _InvoiceMasterService.FinishOrder(attachment);
            return Ok(result);
        }
        /// <summary>
        /// Print returns the service result as file content with the content type application/Pdf
        /// instead of wrapping it in Ok.
        /// </summary>
        [HttpGet("Print/{id}")]
        public async Task<IActionResult> PrintOrderReceived(int id)
        {
            var result = await _InvoiceMasterService.PrintOrderReceived(id);
            return File(result, "application/Pdf");
        }
    }
}
