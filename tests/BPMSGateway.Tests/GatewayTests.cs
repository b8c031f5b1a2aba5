/*
 * End-to-end tests that drive the gateway over HTTP through clients made from the shared fixture's
 * Gateway host, which passes each job on to the billing server the fixture runs as StandIn. Most
 * tests build their data with the helpers at the bottom: CreateService first calls
 * CreateDepartment, and Bill and ServiceBody shape the JSON bodies. Send awaits a request, fails
 * the test on a non-success HTTP status, and unwraps the BaseResponse envelope, whose status and
 * message the tests then check. Two tests derive a gateway with one changed setting through
 * GatewayFixture.WithSetting and dispose it at the end.
 */
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.DTOs.Department;
using BPMSGateway.Application.DTOs.Ministry;
using BPMSGateway.Application.DTOs.Service;
using BPMSGateway.Application.Wrappers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace BPMSGateway.Tests
{
    /// <summary>
    /// Each job as a user runs it: HTTP requests to the gateway, which calls the billing stand-in.
    /// </summary>
    public class GatewayTests : IClassFixture<GatewayFixture>
    {
        /// <summary>
        /// Shared by every test in the class through IClassFixture, so departments and services
        /// pile up across tests; the department and service tests look for their own ids instead of
        /// expecting exact counts.
        /// </summary>
        private readonly GatewayFixture _fixture;
        private readonly HttpClient _client;

        public GatewayTests(GatewayFixture fixture)
        {
            _fixture = fixture;
            // xUnit builds a new class instance for each test, so each test gets its own client on
            // the shared gateway.
            _client = fixture.Gateway.CreateClient();
        }

        [Fact]
        public async Task CreateBill_ReadItBack_ThenWithdrawIt()
        {
            var requestId = NewRequestId();
            var created = await Send<CreateBillResponse>(_client.PostAsJsonAsync("api/bill", Bill((await CreateService()).id, requestId)));
            Assert.True(created.status, created.message);

            var read = await Send<GetBillResponse>(_client.GetAsync("api/bill/" + requestId));
            // The payment code returned at creation must match the one read back by request id,
            // and 800 is the billed_amount that Bill sends.
            Assert.Equal(created.data.payment_code, read.data.payment_code);
            Assert.Equal("Ada", read.data.customer_first_name);
            Assert.Equal(800, read.data.billed_amount);

            // The anonymous object serializes as a payment_code property. After withdrawal,
            // reading the same request id still returns HTTP success but with status false.
            var withdrawn = await Send<string>(_client.PostAsJsonAsync("api/bill/withdraw", new { created.data.payment_code }));
            Assert.True(withdrawn.status, withdrawn.message);
            Assert.False((await Send<GetBillResponse>(_client.GetAsync("api/bill/" + requestId))).status);
        }

        [Fact]
        public async Task CreateService_UpdateIt_AndSeeItInTheList()
        {
            var service = await CreateService();
            // The update swaps the two original demand notices (300 and 500) for one line of 700,
            // so the single-line check below also shows that the old lines are gone.
            var updated = await Send<CreateServiceResponse>(_client.PutAsJsonAsync("api/service", new
            {
                service_id = service.id,
                description = "Yearly renewal",
                minimum_amount_payable = 700,
                demand_notices = new[] { new { name = "Renewal fee", amount = 700, revenue_code = "21204203011900" } }
            }));
            Assert.True(updated.status, updated.message);

            var list = await Send<GetServiceResponse>(_client.GetAsync("api/service"));
            // The inner Assert.Single requires exactly one listed service with this id, and the
            // outer one requires exactly one demand notice on it.
            var line = Assert.Single(Assert.Single(list.data.services, s => s.id == service.id).demand_notices);
            Assert.Equal("Renewal fee", line.name);
            Assert.Equal(700, line.amount);
        }

        [Fact]
        public async Task CreateTwoServicesInOneRequest()
        {
            var departmentId = await CreateDepartment();
            var response = await _client.PostAsJsonAsync("api/service/list", new
            {
                CreateServiceRequestList = new[] { ServiceBody("Trade permit", departmentId), ServiceBody("Market levy", departmentId) }
            });
            // The reply is a list of envelopes, so it is read directly instead of through Send,
            // and its HTTP status is not checked.
            var results = await response.Content.ReadFromJsonAsync<List<BaseResponse<CreateServiceResponse>>>();

            Assert.All(results, r => Assert.True(r.status, r.message));
            // Results must come back in the same order as the requests.
            Assert.Equal(new[] { "Trade permit", "Market levy" }, results.Select(r => r.data.name));

            // A body without CreateServiceRequestList gives a one-entry list whose status_code is
            // -1.
            var withoutList = await (await _client.PostAsJsonAsync("api/service/list", new { })).Content.ReadFromJsonAsync<List<BaseResponse<CreateServiceResponse>>>();
            Assert.Equal(-1, Assert.Single(withoutList).status_code);
        }

        [Fact]
        public async Task CreateDepartments_ListThemInIdOrder()
        {
            var first = await CreateDepartment();
            var second = await CreateDepartment();

            var ids = (await Send<List<GetDepartmentResponse>>(_client.GetAsync("api/department"))).data.Select(d => d.id).ToList();
            // Comparing the ids with their sorted copy checks that the list is in ascending id
            // order.
            Assert.Equal(ids.OrderBy(id => id), ids);
            Assert.Contains(first, ids);
            Assert.Contains(second, ids);
        }

        [Fact]
        public async Task ListMinistriesInIdOrder()
        {
            var ministries = await Send<List<GetMinistryResponse>>(_client.GetAsync("api/ministry"));
            // Exactly ministries 1, 2 and 3, in that order; the department bodies rely on ministry
            // 1 existing.
            Assert.Equal(new[] { 1, 2, 3 }, ministries.data.Select(m => m.id));

            // The gateway's connections to the billing system are closed once each call is done.
            var standInPort = new Uri(_fixture.StandIn.Urls.First()).Port;
            // This looks at every active TCP connection on the machine, matched on the port of the
            // StandIn host's first URL.
            Assert.DoesNotContain(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections(),
                c => c.RemoteEndPoint.Port == standInPort && c.State == TcpState.Established);
        }

        [Fact]
        public async Task CreateDepartment_WhileTheBillingSystemStarts_IsRetried()
        {
            // Binding to port 0 takes a free port, and stopping the listener leaves nothing on it,
            // so the gateway's first attempts hit a closed port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            using var gateway = GatewayFixture.WithSetting(_fixture.Gateway, "BPMSConfig:BaseUrl", url);
            // The request is started but not awaited, and the delay lets early attempts fail
            // before the server starts. The test passes only if the gateway keeps retrying past
            // the delay and the startup.
            var call = gateway.CreateClient().PostAsJsonAsync("api/department", new { name = "Licensing", description = "Permits", ministry_id = 1 });
            await Task.Delay(500);
            // The server is built on the reserved URL, and await using disposes it when the test
            // ends.
            await using var standIn = BillingStandIn.Program.Build(new[] { "--urls", url });
            await standIn.StartAsync();

            var department = await Send<CreateDepartmentResponse>(call);
            Assert.True(department.status, department.message);
        }

        [Fact]
        public async Task EmptyFirstName_Gives400_AndNoBillIsMade()
        {
            var requestId = NewRequestId();
            var response = await _client.PostAsJsonAsync("api/bill", Bill((await CreateService()).id, requestId, firstName: ""));

            // The empty first name is rejected with 400, and the read that follows shows that no
            // bill was stored under the request id.
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.False((await Send<GetBillResponse>(_client.GetAsync("api/bill/" + requestId))).status);
        }

        [Fact]
        public async Task WrongPassword_GivesTheHandshakeFailure()
        {
            using var gateway = GatewayFixture.WithSetting(_fixture.Gateway, "BPMSConfig:Password", "wrong");
            var result = await Send<GetServiceResponse>(gateway.CreateClient().GetAsync("api/service"));

            Assert.False(result.status);
            // The handshake failure still comes back with HTTP success, or Send would throw, and
            // it is marked by status false, status_code 1 and this exact message.
            Assert.Equal(1, result.status_code);
            Assert.Equal("Error occured while processing your request, service handshake failed", result.message);
        }

        [Fact]
        public async Task BillWithoutPhoneOrEmail_IsStoredWithTheDefaults()
        {
            var requestId = NewRequestId();
            var created = await Send<CreateBillResponse>(_client.PostAsJsonAsync("api/bill", Bill((await CreateService()).id, requestId, phone: null, email: null)));
            Assert.True(created.status, created.message);

            var read = await Send<GetBillResponse>(_client.GetAsync("api/bill/" + requestId));
            // With phone and email sent as null, the stored bill holds these fixed values.
            Assert.Equal("11111111111", read.data.customer_phone);
            Assert.Equal("customer@mail.example", read.data.customer_email);
        }

        private static async Task<BaseResponse<T>> Send<T>(Task<HttpResponseMessage> call)
        {
            var response = await call;
            // Throws HttpRequestException on any non-2xx status, so the checks on the envelope run
            // only when the HTTP call itself succeeded.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<BaseResponse<T>>();
        }

        private async Task<int> CreateDepartment()
        {
            var department = await Send<CreateDepartmentResponse>(_client.PostAsJsonAsync("api/department", new { name = "Licensing", description = "Permits and licences", ministry_id = 1 }));
            Assert.True(department.status, department.message);
            return department.data.id;
        }

        private async Task<CreateServiceResponse> CreateService()
        {
            // Each call makes a fresh department, so every service has its own.
            var service = await Send<CreateServiceResponse>(_client.PostAsJsonAsync("api/service", ServiceBody("Trade permit", await CreateDepartment())));
            Assert.True(service.status, service.message);
            return service.data;
        }

        /// <summary>
        /// The demand notice amounts go as strings "300" and "500" and add up to the 800 minimum,
        /// while the update test sends numbers.
        /// </summary>
        private static object ServiceBody(string name, int departmentId) => new
        {
            name,
            description = "Issued once a year",
            minimum_amount_payable = 800,
            department_id = departmentId,
            demand_notices = new[] { new { amount = "300", revenue_code = "21204203011700" }, new { amount = "500", revenue_code = "21204203011800" } }
        };

        /// <summary>
        /// The defaults make a valid bill, and tests override firstName, phone or email by name to
        /// probe validation and defaults.
        /// </summary>
        private static object Bill(int serviceId, string requestId, string firstName = "Ada", string phone = "08012345678", string email = "ada@mail.example") => new
        {
            customer_first_name = firstName,
            customer_last_name = "Obi",
            customer_email = email,
            customer_phone = phone,
            customer_address = "1 Loop Road",
            bill_description = "Trade permit",
            billed_amount = 800,
            service_id = serviceId,
            request_id = requestId
        };

        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each id is "REQ" plus 32
        /// characters.
        /// </summary>
        private static string NewRequestId() => "REQ" + Guid.NewGuid().ToString("N");
    }
}
