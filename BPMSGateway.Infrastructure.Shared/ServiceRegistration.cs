/*
 * Wires the shared infrastructure into dependency injection. It binds the MailSettings
 * configuration section that EmailService reads, and registers each service interface with its
 * implementation.
 */
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Domain.Settings;
using BPMSGateway.Infrastructure.Shared.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BPMSGateway.Infrastructure.Shared
{
    public static class ServiceRegistration
    {
        public static void AddSharedInfrastructure(this IServiceCollection services, IConfiguration _config)
        {
            services.Configure<MailSettings>(_config.GetSection("MailSettings"));

            // Every registration is transient, so each resolution builds a new instance. The
            // gateway services each get their own AuthService and HTTP handler, and no key or
            // client is shared between them.
            services.AddTransient<IDateTimeService, DateTimeService>();
            services.AddTransient<IEmailService, EmailService>();


            services.AddTransient<IBillService, BillService>();
            services.AddTransient<IAuthService, AuthService>();
            services.AddTransient<IDepartmentService, DepartmentService>();
            services.AddTransient<IMinistryService, MinistryService>();
            services.AddTransient<IGenericHttpClientHandlerService, GenericHttpClientHandlerService>();
        }
    }
}
