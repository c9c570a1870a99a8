/*
 * Describes one order payment in an edit, with its type, value, link, new-payment flag and an
 * uploaded file.
 */
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Net.Sockets;

namespace Cyvato.Soldaro.Application.Dtos.Order;

public class OrderPaymentEditDto
{
    public int OrderPaymentCode { get; set; }
    public string Url { get; set; }
    public int OrderCode { get; set; }
    public int PaymentTypeCode { get; set; }
    public string PaymentType { get; set; } = "";
    public decimal Value { get; set; }
    public bool IsNew { get; set; }
    /// <summary>
    /// IFormFile is ASP.NET Core's type for a form upload. null! only silences the nullable warning
    /// and does not set a file.
    /// </summary>
    public IFormFile File { get; set; } = null!;
}
