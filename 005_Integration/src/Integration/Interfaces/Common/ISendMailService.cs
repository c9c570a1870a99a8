/*
 * Outbound email contract: a general send with optional file attachments, and a verification-code
 * email addressed to one recipient.
 */
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Infrastructure.Migrations;
using Integration.Dto.MailApp;
using System.Net.Mail;
using MailKit.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using MimeKit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Integration.Interfaces.Common;

public interface ISendMailService
{
	/// <summary>
	/// Attachments defaults to null, so callers may omit it when sending plain messages.
	/// </summary>
	Task SendEmailAsync(string mailTo, string subject, string body, IList<IFormFile> attachments = null);
	Task SendVerificationCodeEmailAsync(string mailTo);
}
