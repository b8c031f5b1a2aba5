/*
 * Sends mail through the gateway's IEmailService in two tests. The first goes to a local SMTP
 * server started on a free port with the configured user and password, and checks the saved
 * message's recipient, subject and HTML body. The second uses a malformed address and expects
 * ApiException.
 */
using BPMSGateway.Application.DTOs.Email;
using BPMSGateway.Application.Exceptions;
using BPMSGateway.Application.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MimeKit;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace BPMSGateway.Tests
{
    /// <summary>
    /// IEmailService as the gateway registers it, with the MailSettings of its configuration.
    /// Trusting the SMTP stand-in's certificate needs SSL_CERT_FILE, as the README's test command sets it.
    /// </summary>
    public class EmailTests : IClassFixture<GatewayFixture>
    {
        private readonly GatewayFixture _fixture;

        public EmailTests(GatewayFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task SendEmail_ArrivesAtTheSmtpStandIn()
        {
            // Binding port 0 lets the operating system choose a free port. The listener is stopped
            // at once so that the SMTP server can bind the same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // This is a copy of the fixture's gateway with MailSettings:SmtpPort set to that port;
            // the other mail settings come from the gateway's own configuration.
            using var gateway = GatewayFixture.WithSetting(_fixture.Gateway, "MailSettings:SmtpPort", port.ToString());
            var config = gateway.Services.GetRequiredService<IConfiguration>();
            var folder = Directory.CreateTempSubdirectory().FullName;
            using var stop = new CancellationTokenSource();
            // Not awaited, because StartAsync runs until the token is cancelled. The credentials
            // come from the gateway's configuration, so AUTH succeeds only if they match.
            _ = SmtpStandIn.Program.Create(port, config["MailSettings:SmtpUser"], config["MailSettings:SmtpPass"], folder).StartAsync(stop.Token);

            await gateway.Services.GetRequiredService<IEmailService>().SendAsync(new EmailRequest { To = "citizen@mail.example", Subject = "Your bill", Body = "<p>Pay REQ001</p>" });
            // The server saves the message before it answers DATA, so the message is already on
            // disk once SendAsync has returned.
            stop.Cancel();

            // Assert.Single fails unless exactly one .eml file was written.
            var message = MimeMessage.Load(Assert.Single(Directory.GetFiles(folder, "*.eml")));
            Assert.Equal("citizen@mail.example", message.To.Mailboxes.Single().Address);
            Assert.Equal("Your bill", message.Subject);
            Assert.Equal("<p>Pay REQ001</p>", message.HtmlBody);
        }

        [Fact]
        public async Task MalformedRecipient_GivesApiException()
        {
            var email = _fixture.Gateway.Services.GetRequiredService<IEmailService>();
            // No SMTP server is started here; the test expects the failure on "citizen@@mail" to
            // surface as ApiException.
            await Assert.ThrowsAsync<ApiException>(() => email.SendAsync(new EmailRequest { To = "citizen@@mail", Subject = "Your bill", Body = "<p>Pay</p>" }));
        }
    }
}
