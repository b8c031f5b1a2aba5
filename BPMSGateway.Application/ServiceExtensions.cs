/*
 * Registers the application layer's mapping, validation, MediatR handlers and BPMS settings in
 * dependency injection.
 */
using AutoMapper;
using BPMSGateway.Application.Behaviours;
using BPMSGateway.Application.Helpers;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace BPMSGateway.Application
{
    public static class ServiceExtensions
    {
        public static void AddApplicationLayer(this IServiceCollection services, IConfiguration configuration)
        {
            // These scans cover only this assembly, so profiles, validators and handlers defined
            // elsewhere are not picked up here.
            services.AddAutoMapper(Assembly.GetExecutingAssembly());
            services.AddValidatorsFromAssembly(Assembly.GetExecutingAssembly());
            services.AddMediatR(Assembly.GetExecutingAssembly());
            // Wraps every MediatR request in ValidationBehavior, registered as a transient open
            // generic.
            services.AddTransient(typeof(IPipelineBehavior<,>), typeof(ValidationBehavior<,>));
            services.Configure<BPMSConfig>(options => configuration.GetSection("BPMSConfig").Bind(options));
        }
    }
}
