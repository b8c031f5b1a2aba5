/*
 * Sends a single HTML email over SMTP with MailKit, using the MailSettings bound at startup for
 * host, port, credentials and the default sender. Any failure along the way is logged and rethrown
 * as an ApiException carrying only the message.
 */
using System;
using BPMSGateway.Domain.Settings;
using BPMSGateway.Application.Interfaces;
using System.Threading.Tasks;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using Microsoft.Extensions.Options;
using BPMSGateway.Application.DTOs.Email;
using Microsoft.Extensions.Logging;
using BPMSGateway.Application.Exceptions;

namespace BPMSGateway.Infrastructure.Shared.Services
{
    public class EmailService : IEmailService
    {
        public MailSettings _mailSettings { get; }
        public ILogger<EmailService> _logger { get; }

        public EmailService(IOptions<MailSettings> mailSettings, ILogger<EmailService> logger)
        {
            _mailSettings = mailSettings.Value;
            _logger = logger;
        }

        public async Task SendAsync(EmailRequest request)
        {
            try
            {
                // create message
                var email = new MimeMessage();
                // The configured sender is used only when From is null; an empty From string is
                // passed to Parse as is.
                email.Sender = MailboxAddress.Parse(request.From ?? _mailSettings.EmailFrom);
                email.To.Add(MailboxAddress.Parse(request.To));
                email.Subject = request.Subject;
                var builder = new BodyBuilder();
                builder.HtmlBody = request.Body;
                email.Body = builder.ToMessageBody();
                using var smtp = new SmtpClient();
                // StartTls upgrades the connection after it is opened. Connect and Authenticate
                // block the thread; only the send itself is awaited.
                smtp.Connect(_mailSettings.SmtpHost, _mailSettings.SmtpPort, SecureSocketOptions.StartTls);
                smtp.Authenticate(_mailSettings.SmtpUser, _mailSettings.SmtpPass);
                await smtp.SendAsync(email);
                smtp.Disconnect(true);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message, ex);
                throw new ApiException(ex.Message);
            }
        }
    }
}
