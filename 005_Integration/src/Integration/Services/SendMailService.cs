/*
 * Sends HTML mail over SMTP with MailKit, and issues password-reset codes by mail. SendEmailAsync
 * builds a MIME message from the configured sender, the HTML body and any uploaded files, which it
 * buffers in memory. It then connects, authenticates only when it can, sends and disconnects.
 * SendVerificationCodeEmailAsync finds the user by address, stores a new code and its expiry on
 * that user, saves, and only then mails the code through SendEmailAsync. An unknown address ends
 * the call quietly, with no mail and no error.
 */
using System.Security.Cryptography;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Dtos.Settings;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Integration.Hepler.SendMail;
using Integration.Interfaces.Common;
using MailKit.Net.Smtp;
using MailKit.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using MimeKit;

namespace Integration.Services
{
    /// <summary>
    /// Sends mail over SMTP with MailKit from the account in MailSettings.
    /// </summary>
    public class SendMailService : ISendMailService
    {
        /// <summary>
        /// Copied once from IOptions.Value in the constructor; every send uses these host, port and
        /// account values.
        /// </summary>
        private readonly MailSettings _mailSettings;
        private readonly MaxTimeToken _maxTime;
        private readonly IRepositoryApp<TbUser> _userRepo;

        public SendMailService(IOptions<MailSettings> mailSettings, IOptions<MaxTimeToken> maxTime, IRepositoryApp<TbUser> userRepo)
        {
            _mailSettings = mailSettings.Value;
            _maxTime = maxTime.Value;
            _userRepo = userRepo;
        }

        public async Task SendEmailAsync(string mailTo, string subject, string body, IList<IFormFile> attachments = null)
        {
            var email = new MimeMessage();
            email.From.Add(new MailboxAddress(_mailSettings.DisplayName, _mailSettings.Mail));
            // MimeKit's Parse throws on a malformed address, before any connection is opened.
            email.To.Add(MailboxAddress.Parse(mailTo));
            email.Subject = subject;
            var builder = new BodyBuilder { HtmlBody = body };
            // A null attachment list means no attachments; each file is read whole into memory
            // before it is added.
            foreach (var file in attachments ?? new List<IFormFile>())
            {
                using var stream = new MemoryStream();
                await file.CopyToAsync(stream);
                // A file with no content type is attached as application/octet-stream.
                builder.Attachments.Add(file.FileName, stream.ToArray(), ContentType.Parse(file.ContentType ?? "application/octet-stream"));
            }
            email.Body = builder.ToMessageBody();

            using var smtp = new SmtpClient();
            // With Auto, MailKit uses SSL on connect for port 465, and STARTTLS elsewhere when the
            // server offers it.
            await smtp.ConnectAsync(_mailSettings.Host, _mailSettings.Port, SecureSocketOptions.Auto);
            // Sign-in is skipped when the server advertises no authentication or the configured
            // password is empty.
            if (smtp.Capabilities.HasFlag(SmtpCapabilities.Authentication) && !string.IsNullOrEmpty(_mailSettings.Password))
                await smtp.AuthenticateAsync(_mailSettings.Mail, _mailSettings.Password);
            await smtp.SendAsync(email);
            await smtp.DisconnectAsync(true);
        }

        /// <summary>
        /// Mails a six-digit code to the user of that address and keeps it on the user for
        /// AppSettings:MAXMINUTE minutes.
        /// </summary>
        public async Task SendVerificationCodeEmailAsync(string mailTo)
        {
            // Looks the user up by email through the repository's predicate lookup; with no match,
            // nothing is saved or sent.
            var user = await _userRepo.GetByIdAsync(u => u.Email == mailTo);
            if (user == null)
                return;
            // The upper bound is exclusive, so the code runs from 100000 to 999999 and always has
            // six digits.
            user.ForgetPasswordCode = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
            // Local time; for example, with MAXMINUTE 15, a code issued at 10:00 expires at 10:15.
            user.ExpireDateCode = DateTime.Now.AddMinutes(_maxTime.MAXMINUTE);
            _userRepo.Update(user);
            // Saved before sending, so a failed send still leaves the new code stored in place of
            // any earlier one.
            await _userRepo.SaveAllAsync(false);
            // The HTML body is the bare code.
            await SendEmailAsync(mailTo, "Verification code", user.ForgetPasswordCode);
        }
    }
}
