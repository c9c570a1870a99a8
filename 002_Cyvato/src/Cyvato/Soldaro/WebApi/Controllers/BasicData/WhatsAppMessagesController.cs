/*
 * Sends WhatsApp messages through IWhatsAppManager. There is one POST action each for
 * call-counter, new-order and invoice messages keyed by an order code. There is also a test
 * message to a single mobile number and a payment-receipt message to a list of numbers. Each
 * action awaits the manager and returns its GeneralResponse in Ok, so delivery outcome is reported
 * only inside that body.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Core.Common.Response;
using Integration.Dto.WhatsApp;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.BasicData
{
    [Route("api/[controller]")]
    [ApiController]
    public class WhatsAppMessagesController : ControllerBase
    {
        private readonly IWhatsAppManager _whatsAppManager;

        public WhatsAppMessagesController(IWhatsAppManager whatsAppManager)
        {
            _whatsAppManager = whatsAppManager;
        }
 


        /// <summary>
        /// orderCode must parse as an int. A non-numeric segment fails model binding, and
        /// ApiController answers 400 before the manager is called.
        /// </summary>
        [HttpPost("SendCallCounterMessage/{orderCode}")]
        public async Task<IActionResult> SendCallCounterMessage(int orderCode)
        {
            GeneralResponse response = await _whatsAppManager.CallCounterSendMessageAsync(orderCode);
            return Ok(response);
        }

        [HttpPost("SendNewOrderMessage/{orderCode}")]
        public async Task<IActionResult> SendNewOrderMessage(int orderCode)
        {
            GeneralResponse response = await _whatsAppManager.NewOrderSendMessageAsync(orderCode);
            return Ok(response);
        }
        [HttpPost("SendInvoiceMessage/{orderCode}")]
        public async Task<IActionResult> SendInvoiceMessage(int orderCode)
        {
            GeneralResponse response = await _whatsAppManager.InvoiceSendMessageAsync(orderCode);
            return Ok(response);
        }


        [HttpPost("TestMessageAsync/{mobile}")]
        public async Task<IActionResult> TestMessageAsync(string mobile)
        {
            GeneralResponse response = await _whatsAppManager.TestMessageAsync(mobile);
              return Ok(response);
        }

        /// <summary>
        /// Both values come from the query string, so several numbers are sent as repeated keys,
        /// for example ?mobile=A&amp;mobile=B&amp;id=7. The message type is fixed to
        /// event_payment_receipt here rather than chosen by the caller.
        /// </summary>
        [HttpPost("SalesOrderMessage")]
        public async Task<IActionResult> SalesOrderMessageAsync([FromQuery] List<string> mobile, [FromQuery] int  id)
        {
            GeneralResponse response = await _whatsAppManager.SalesOrderMessageAsync(mobile, id, WhatsappType.event_payment_receipt);
            return Ok(response);
        }

    }
}
