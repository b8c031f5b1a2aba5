// Stand-in for the remote billing system (BPMS) that the gateway calls; the real one can't be
// reached here. A small in-memory server on the AppConstants paths, answering in the same
// envelope (message, data, status, status_code). It checks the account in standin.json and the
// bearer key, lists the ministries of ministries.json, and lists departments newest first.
using BPMSGateway.Application.Constants;
using BPMSGateway.Application.DTOs.Account;
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.DTOs.Department;
using BPMSGateway.Application.DTOs.Ministry;
using BPMSGateway.Application.DTOs.Service;
using BPMSGateway.Application.Wrappers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;

namespace BillingStandIn
{
    public static class Program
    {
        public static void Main(string[] args) => Build(args).Run();

        /// <summary>
        /// Builds the stand-in without starting it, so that the tests can start it on a free port.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Configuration.AddJsonFile("standin.json");
            var app = builder.Build();

            var account = app.Configuration.GetSection("Account");
            var gate = new object();
            var key = NewKey();
            var ministries = JsonSerializer.Deserialize<List<GetMinistryResponse>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ministries.json")), JsonSerializerOptions.Web);
            var departments = new List<CreateDepartmentResponse>();
            var services = new List<CreateServiceResponse>();
            var bills = new Dictionary<string, GetBillResponse>();

            // Every path but the login needs the current key as bearer token.
            app.Use(async (context, next) =>
            {
                string current;
                lock (gate) current = key;
                if (context.Request.Path != AppConstants.GetApiKeyUrl && context.Request.Headers.Authorization != "Bearer " + current)
                {
                    await Fail(401, "Missing or invalid API key").ExecuteAsync(context);
                    return;
                }
                await next();
            });

            app.MapPost(AppConstants.GetApiKeyUrl, (LoginRequest login) =>
            {
                if (login.username != account["UserName"] || login.password != account["Password"])
                    return Fail(401, "Invalid username or password");
                lock (gate)
                {
                    if (login.generate_new_key)
                        key = NewKey();
                    return Ok(new LoginResponse { api_key = key });
                }
            });

            app.MapGet(AppConstants.GetMinistryUrl, () => Ok(ministries));

            app.MapPost(AppConstants.CreateDepartmentUrl, (CreateDepartmentRequest request) =>
            {
                if (!ministries.Any(m => m.id == request.ministry_id))
                    return Fail(400, $"Ministry {request.ministry_id} does not exist");
                lock (gate)
                {
                    var department = new CreateDepartmentResponse { id = departments.Count + 1, name = request.name, description = request.description, ministry_id = request.ministry_id };
                    departments.Add(department);
                    return Ok(department);
                }
            });

            app.MapGet(AppConstants.GetDepartmentUrl, () =>
            {
                lock (gate)
                    return Ok(departments.AsEnumerable().Reverse().Select(d => new GetDepartmentResponse { id = d.id, name = d.name }).ToList());
            });

            app.MapPost(AppConstants.CreateServiceUrl, (CreateServiceRequest request) =>
            {
                lock (gate)
                {
                    var department = departments.FirstOrDefault(d => d.id == request.department_id);
                    if (department == null)
                        return Fail(400, $"Department {request.department_id} does not exist");
                    var service = new CreateServiceResponse
                    {
                        id = services.Count + 1,
                        name = request.name,
                        description = request.description,
                        department = new Department { id = department.id, name = department.name },
                        allow_part_payment = request.allow_part_payment,
                        minimum_amount_payable = request.minimum_amount_payable,
                        demand_notices = (request.demand_notices ?? new List<DemandNotice>()).Select(d => new DemandNoticeCreate { amount = d.amount, revenue_code = d.revenue_code }).ToList()
                    };
                    services.Add(service);
                    return Ok(service);
                }
            });

            app.MapPost(AppConstants.UpdateServiceUrl, (UpdateServiceRequest request) =>
            {
                lock (gate)
                {
                    var service = services.FirstOrDefault(s => s.id == request.service_id);
                    if (service == null)
                        return Fail(400, $"Service {request.service_id} does not exist");
                    service.description = request.description;
                    service.allow_part_payment = request.allow_part_payment;
                    service.has_dynamic_amount = request.has_dynamic_amount;
                    service.minimum_amount_payable = request.minimum_amount_payable;
                    if (request.demand_notices != null)
                        service.demand_notices = request.demand_notices.Select(r => new DemandNoticeCreate { amount = r.amount.ToString(), revenue_name = r.name, revenue_code = r.revenue_code }).ToList();
                    return Ok(service);
                }
            });

            app.MapGet(AppConstants.GetServicesUrl, () =>
            {
                lock (gate)
                {
                    var list = services.Select(s => new Service
                    {
                        id = s.id,
                        name = s.name,
                        department = s.department,
                        demand_notices = s.demand_notices.Select(d => new ServiceDetail { name = d.revenue_name, amount = int.TryParse(d.amount, out var amount) ? amount : null, revenue_code = d.revenue_code }).ToList()
                    }).ToList();
                    var pages = list.Count == 0 ? 0 : 1;
                    return Ok(new GetServiceResponse
                    {
                        services = list,
                        metadata = new Metadata { total = list.Count, count = list.Count, per_page = list.Count, current_page = 1, total_pages = pages, from = pages, to = list.Count }
                    });
                }
            });

            app.MapPost(AppConstants.CreateBillingUrl, (CreateBillRequest request) =>
            {
                lock (gate)
                {
                    var service = services.FirstOrDefault(s => s.id == request.service_id);
                    if (service == null)
                        return Fail(400, $"Service {request.service_id} does not exist");
                    if (bills.ContainsKey(request.request_id) && !request.overwrite_existing)
                        return Fail(400, $"A bill with request_id {request.request_id} exists already");
                    string code;
                    do code = RandomNumberGenerator.GetInt32(1_000_000_000, int.MaxValue).ToString();
                    while (bills.Values.Any(b => b.payment_code == code));
                    var lines = request.demand_notices ?? service.demand_notices.Select(d => new DemandNotice { amount = d.amount, revenue_code = d.revenue_code }).ToList();
                    var bill = new GetBillResponse
                    {
                        payment_code = code,
                        request_id = request.request_id,
                        service_id = request.service_id,
                        customer_first_name = request.customer_first_name,
                        customer_last_name = request.customer_last_name,
                        customer_email = request.customer_email,
                        customer_phone = request.customer_phone,
                        customer_address = request.customer_address,
                        bill_description = request.bill_description,
                        billed_amount = request.billed_amount,
                        demand_notices = lines.Select(d => new DemandNoticeCreate { amount = d.amount, invoiced_amount = d.amount, amount_paid = "0", amount_remaining = d.amount, agency_name = service.department.name, revenue_name = service.name, revenue_code = d.revenue_code }).ToList()
                    };
                    bills[request.request_id] = bill;
                    return Ok(bill);
                }
            });

            app.MapGet(AppConstants.GetBillingUrl + "{requestId}", (string requestId) =>
            {
                lock (gate)
                    return bills.TryGetValue(requestId, out var bill) ? Ok(bill) : Fail(404, $"No bill with request_id {requestId}");
            });

            app.MapPost(AppConstants.WithdrawBillUrl, (WithdrawBillRequest request) =>
            {
                lock (gate)
                {
                    var bill = bills.Values.FirstOrDefault(b => b.payment_code == request.payment_code);
                    if (bill == null)
                        return Fail(400, $"No bill with payment_code {request.payment_code}");
                    bills.Remove(bill.request_id);
                    return Ok($"Bill {bill.payment_code} withdrawn");
                }
            });

            return app;
        }

        private static string NewKey() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24));

        private static IResult Ok<T>(T data) => Results.Json(new BaseResponse<T> { message = "Successful", data = data, status = true, status_code = 200 });

        private static IResult Fail(int code, string message) => Results.Json(new BaseResponse<object> { message = message, status = false, status_code = code }, statusCode: code);
    }
}
