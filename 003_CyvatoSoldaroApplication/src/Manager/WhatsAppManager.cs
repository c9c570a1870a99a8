/*
 * Sends WhatsApp notifications for orders, invoices, sales orders and client collections. Text
 * messages load a template by message type, append an optional digit-encoded code, and send it to
 * one mobile number. Those keyed by order code first look up the order's mobile number. File
 * messages first build and save a PDF report through the report and image managers, then send that
 * file's URL with the template caption to each number in a list and count successes and failures.
 * Every path returns a GeneralResponse, with failures reported as code 400 with a localized key.
 */
using Application.IBusiness.Common;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Integration.Interfaces;
using Integration.Dto.WhatsApp;
using Microsoft.Extensions.Options;

namespace Cyvato.Soldaro.Application.Manager;

public class WhatsAppManager : IWhatsAppManager
{
    private readonly IWhatsAppService _whatsAppService;
    private readonly ICommonUOW _commonUOW;

    private readonly IGeneralResponseMessageService _responseMessageService;
    private readonly IStringLocalizerCustom _localizer;
    private readonly IImageManager _imageManager;
    private readonly IReportManager _reportManager;
    /// <summary>
    /// Read once at construction; its AppMediaBaseUrl is put in front of each saved report file
    /// name to form the URL that is sent.
    /// </summary>
    private readonly AppSettings _appSettings;

    public WhatsAppManager(
        IWhatsAppService whatsAppService,
        ICommonUOW commonUOW,
        IGeneralResponseMessageService responseMessageService,
        IStringLocalizerCustom localizer,
        IImageManager imageManager,
        IReportManager reportManager,
        IOptions<AppSettings> appSettings)
    {
        _whatsAppService = whatsAppService;
        _commonUOW = commonUOW;
        _responseMessageService = responseMessageService;
        _localizer = localizer;
        _imageManager = imageManager;
        _reportManager = reportManager;
        _appSettings = appSettings.Value;
    }

    /// <summary>
    /// Sends the CallCounter template body alone, with no extra content appended.
    /// </summary>
    public async Task<GeneralResponse> CallCounterSendMessageAsync(int orderCode)
    {
        return await SendWhatsAppMessageAsync(orderCode, MessageType.CallCounter, WhatsappType.Message);
    }

    /// <summary>
    /// The order code is digit-encoded (for example 120 becomes "bca") and appended to the NewOrder
    /// template body, which goes to the mobile number stored on the order.
    /// </summary>
    public async Task<GeneralResponse> NewOrderSendMessageAsync(int orderCode)
    {
        var encrypt = Encrypt(orderCode.ToString());

        return await SendWhatsAppMessageAsync(orderCode, MessageType.NewOrder, WhatsappType.Message, encrypt);
    }

    /// <summary>
    /// Goes straight to the given number with no order lookup; the encoded number itself is
    /// appended to the template body.
    /// </summary>
    public async Task<GeneralResponse> NewOrderSendMessageAsync(string mobile)
    {
        var encrypt = Encrypt(mobile.ToString());

        return await SendWhatsAppMessageAsync(mobile, MessageType.NewOrder, WhatsappType.Message, encrypt);
    }

    public async Task<GeneralResponse> InvoiceSendMessageAsync(int orderCode)
    {
        string encrypt = Encrypt(orderCode.ToString());

        return await SendWhatsAppMessageAsync(orderCode, MessageType.Invoice,type: WhatsappType.Message,additionalContent: encrypt);
    }

    /// <summary>
    /// Uses the Invoice template and appends the encoded mobile number, so no order is needed.
    /// </summary>
    public async Task<GeneralResponse> TestMessageAsync(string mobile)
    {
        var encrypt = Encrypt(mobile.ToString());

        return await SendWhatsAppMessageAsync(mobile, MessageType.Invoice, WhatsappType.Message, encrypt);
    }

    /// <summary>
    /// The report is generated and saved before any message goes out; the public file URL is the
    /// base URL plus the returned file name.
    /// </summary>
    public async Task<GeneralResponse> SalesOrderMessageAsync(List<string> mobile,int id, WhatsappType type)
    {
        var fileName = await GenerateAndSaveReport(id);
        
        return await SendWhatsAppFileMessageAsync(mobile, MessageType.SalesOrder, _appSettings.AppMediaBaseUrl+fileName, type);
    }
    /// <summary>
    /// Sends the invoice PDF using the SalesOrder template for the caption.
    /// </summary>
    public async Task<GeneralResponse> SendInvoicePdfToDriverAndManagerAsync(List<string> mobiles,int id, WhatsappType type)
    {
        var fileName = await GenerateAndSaveInvoicePdfReport(id);

        return await SendWhatsAppFileMessageAsync(mobiles, MessageType.SalesOrder,_appSettings.AppMediaBaseUrl +fileName, type);
    }
    /// <summary>
    /// The id here is a client collection serial, which is resolved to the entity Id during report
    /// generation.
    /// </summary>
    public async Task<GeneralResponse> SendClientCollectionPdfToSalesPersonAndManagerAsync(List<string> mobiles,int id, WhatsappType type)
    {
        var fileName = await GenerateAndSaveIClientCollectionPdfReport(id);

        return await SendWhatsAppFileMessageAsync(mobiles, MessageType.ClientCollection,_appSettings.AppMediaBaseUrl +fileName, type);
    }

    #region helper

    /// <summary>
    /// Generic method to send WhatsApp messages
    /// </summary>
    private async Task<GeneralResponse> SendWhatsAppMessageAsync(
        int orderCode,
        MessageType messageType,
        WhatsappType type,
        string additionalContent = "")
    {
        // Fetch order details
        var orderDetails = await _commonUOW.OrderDetailRepo
            .GetByIdAsync(c => c.OrderCode == orderCode);

        // The order is matched on OrderCode; if none is found, the method returns before the
        // template lookup, so no message is sent.
        if (orderDetails == null)
        {
            return _responseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        // Fetch WhatsApp template
        var template = await _commonUOW.WhatsAppTemplateRepo
            .GetByIdAsync(t => t.Type == messageType);

        // A template with an empty body is rejected just like a missing one.
        if (template == null || string.IsNullOrEmpty(template.Body))
        {
            return _responseMessageService.ErrorMessage(_localizer["TemplateNotFound"], 400);
        }

        // Compose the message
        var additionalMessageContent = template.Body + additionalContent;

        // Send the message
        var response = _whatsAppService.SendTextMessage(orderDetails.Mobile, additionalMessageContent, type);

        // SendTextMessage yields a bool, and on success that bool is itself the response payload.
        return response
            ? _responseMessageService.SuccessMessage(response)
            : _responseMessageService.ErrorMessage(_localizer["MessageFailed"], 400);
    }

    /// <summary>
    /// Generic method to send WhatsApp messages
    /// </summary>
    private async Task<GeneralResponse> SendWhatsAppMessageAsync(
        string mobile,
        MessageType messageType,
        WhatsappType type,
        string additionalContent = "")
    {
        // Fetch WhatsApp template
        var template = await _commonUOW.WhatsAppTemplateRepo
            .GetByIdAsync(t => t.Type == messageType);

        if (template == null || string.IsNullOrEmpty(template.Body))
        {
            return _responseMessageService.ErrorMessage(_localizer["TemplateNotFound"], 400);
        }

        // Compose the message
        var additionalMessageContent = template.Body + additionalContent;

        // Send the message
        var response = _whatsAppService.SendTextMessage(mobile, additionalMessageContent, type);

        return response
            ? _responseMessageService.SuccessMessage(response)
            : _responseMessageService.ErrorMessage(_localizer["MessageFailed"], 400);
    }

    /// <summary>
    /// Generic method to send WhatsApp messages
    /// </summary>
    private async Task<GeneralResponse> SendWhatsAppFileMessageAsync(
        List<string> mobiles,
        MessageType messageType,
        string path,
        WhatsappType type,
        string additionalContent = "")
    {
        // Fetch WhatsApp template
        var template = await _commonUOW.WhatsAppTemplateRepo
            .GetByIdAsync(t => t.Type == messageType);

        if (template == null || string.IsNullOrEmpty(template.Body))
        {
            return _responseMessageService.ErrorMessage(_localizer["TemplateNotFound"], 400);
        }

        // Compose the message
        var additionalMessageContent = "*" + template.Title + "* \n" + template.Body + additionalContent;

        // The counters start at zero and FailedNumbers is created up front, so the list in the
        // response is never null even when nothing fails.
        BulkWhatsAppResponse response = new BulkWhatsAppResponse
        {
            TotalSent = 0,
            TotalFailed = 0,
            FailedNumbers = new List<string>()
        };

        foreach (var mobile in mobiles)
        {
            // Each number is sent separately with the caption (title wrapped in asterisks, a
            // newline, then the body) and the file URL, and a failed send does not stop the loop.
            var sent = _whatsAppService.SendFileMessage(mobile, additionalMessageContent, path, type);

            if (sent)
            {
                response.TotalSent++;
            }
            else
            {
                response.TotalFailed++;
                response.FailedNumbers.Add(mobile);
            }
        }

        // There are three outcomes: no failures gives SalesOrderSentSuccessfully (including an
        // empty list with zero sent), some sent gives a partial success, for example 3 numbers
        // with 1 failing gives PartialMessageSent with 2 and 1, and none sent gives error 400.
        return response.TotalFailed == 0
            ? _responseMessageService.SuccessMessage(response, _localizer["SalesOrderSentSuccessfully"])
            : response.TotalSent > 0
                ? _responseMessageService.SuccessMessage(response, _localizer["PartialMessageSent", response.TotalSent, response.TotalFailed])
                : _responseMessageService.ErrorMessage(_localizer["MessageFailedToAll"], 400);
    }
    /// <summary>
    /// Prints the sales order report for the id and saves it as SalesRequest{id}.pdf; the returned
    /// string is later appended to AppMediaBaseUrl.
    /// </summary>
    public async Task<string> GenerateAndSaveReport(int id)
    {
        var sm = await _reportManager.PrintSalesOrderReport(id);

        return _imageManager.SaveReport(sm, ImageType.SalesOrder, $"SalesRequest{id}.pdf");
    }

    /// <summary>
    /// Uses the order-received report and saves it under the InvoiceReport image type.
    /// </summary>
    public async Task<string> GenerateAndSaveInvoicePdfReport(int id)
    {
        var sm = await _reportManager.PrintOrderReceived(id);

        return _imageManager.SaveReport(sm, ImageType.InvoiceReport, $"InvioceReport{id}.pdf");
    }

    public async Task<string> GenerateAndSaveIClientCollectionPdfReport(int serial)
    {
        // The collection is found by Serial, but both the report and the file name use its
        // database Id.
        var clientCollection = await _commonUOW.ClientCollectionRepo.GetByIdAsync(s=>s.Serial==serial);

        var fileData = await _reportManager.PrintClientCollection(clientCollection.Id);

        return _imageManager.SaveReport(fileData, ImageType.ClientCollection, $"CLientCollectionReport{clientCollection.Id}.pdf");
    }
    /// <summary>
    /// Replaces each digit 0 to 9 with the letter a to j and leaves any other character unchanged,
    /// for example "1205" becomes "bcaf".
    /// </summary>
    public static string Encrypt(string text)
    {
        return text.Replace('0', 'a')
               .Replace('1', 'b')
               .Replace('2', 'c')
               .Replace('3', 'd')
               .Replace('4', 'e')
               .Replace('5', 'f')
               .Replace('6', 'g')
               .Replace('7', 'h')
               .Replace('8', 'i')
               .Replace('9', 'j');
    }

    /// <summary>
    /// Applies the same digit-to-letter mapping as Encrypt, as an instance method.
    /// </summary>
    public string EncryptMessage(string text)
    {
        return text.Replace('0', 'a')
               .Replace('1', 'b')
               .Replace('2', 'c')
               .Replace('3', 'd')
               .Replace('4', 'e')
               .Replace('5', 'f')
               .Replace('6', 'g')
               .Replace('7', 'h')
               .Replace('8', 'i')
               .Replace('9', 'j');
    }


    #endregion


    // Define a response class for bulk results
    public class BulkWhatsAppResponse
    {
        public int TotalSent { get; set; }
        /// <summary>
        /// Counts numbers for which SendFileMessage returned false.
        /// </summary>
        public int TotalFailed { get; set; }
        /// <summary>
        /// Holds the mobile numbers whose send failed, in the order they were tried.
        /// </summary>
        public List<string> FailedNumbers { get; set; }
    }

}
