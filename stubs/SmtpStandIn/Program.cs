// Stand-in for the SMTP server that EmailService sends through; none can be had here. Built on the
// SmtpServer package: it offers STARTTLS with the self-signed certificate for localhost beside
// this file (localhost.pem, trusted through SSL_CERT_FILE), accepts AUTH only for the user and
// password it is given, and keeps each message it receives as an .eml file in a folder.
// Usage: SmtpStandIn <port> <user> <password> <folder>
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.ComponentModel;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using System;
using System.Buffers;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace SmtpStandIn
{
    public static class Program
    {
        public static Task Main(string[] args) => Create(int.Parse(args[0]), args[1], args[2], args[3]).StartAsync(CancellationToken.None);

        /// <summary>
        /// Builds the server on the loopback port; StartAsync runs it until its token is cancelled.
        /// </summary>
        public static SmtpServer.SmtpServer Create(int port, string user, string password, string folder)
        {
            var certificate = X509Certificate2.CreateFromPemFile(Path.Combine(AppContext.BaseDirectory, "localhost.pem"), Path.Combine(AppContext.BaseDirectory, "localhost.key"));
            var options = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(endpoint => endpoint.Endpoint(new IPEndPoint(IPAddress.Loopback, port)).Certificate(certificate).AuthenticationRequired())
                .Build();
            var services = new ServiceProvider();
            services.Add(new Account(user, password));
            services.Add(new EmlFolder(folder));
            return new SmtpServer.SmtpServer(options, services);
        }

        private class Account : UserAuthenticator
        {
            private readonly string _user;
            private readonly string _password;

            public Account(string user, string password)
            {
                _user = user;
                _password = password;
            }

            public override Task<bool> AuthenticateAsync(ISessionContext context, string user, string password, CancellationToken cancellationToken) =>
                Task.FromResult(user == _user && password == _password);
        }

        private class EmlFolder : MessageStore
        {
            private readonly string _folder;

            public EmlFolder(string folder)
            {
                _folder = folder;
            }

            public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                Directory.CreateDirectory(_folder);
                await using var file = File.Create(Path.Combine(_folder, $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.eml"));
                foreach (var segment in buffer)
                    await file.WriteAsync(segment, cancellationToken);
                return SmtpResponse.Ok;
            }
        }
    }
}
