using BPMSGateway.WebApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace BPMSGateway.Tests
{
    /// <summary>
    /// Starts the billing stand-in on a free loopback port, then the gateway as its Program joins
    /// it, with BaseUrl pointed at the stand-in.
    /// </summary>
    public class GatewayFixture : IAsyncLifetime
    {
        public WebApplication StandIn { get; private set; }
        public WebApplicationFactory<Program> Gateway { get; private set; }

        public async Task InitializeAsync()
        {
            StandIn = BillingStandIn.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await StandIn.StartAsync();
            Gateway = WithSetting(new WebApplicationFactory<Program>(), "BPMSConfig:BaseUrl", StandIn.Urls.First());
        }

        /// <summary>
        /// The same gateway with one configuration value overridden.
        /// </summary>
        public static WebApplicationFactory<Program> WithSetting(WebApplicationFactory<Program> gateway, string key, string value) =>
            gateway.WithWebHostBuilder(builder => builder.ConfigureAppConfiguration((_, config) =>
                config.AddInMemoryCollection(new Dictionary<string, string> { [key] = value })));

        public async Task DisposeAsync()
        {
            Gateway.Dispose();
            await StandIn.DisposeAsync();
        }
    }
}
