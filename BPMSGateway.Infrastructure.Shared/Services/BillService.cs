/*
 * Forwards bill and service operations to the BPMS API. Each public method first fetches a fresh
 * API key from IAuthService and returns a failure response with status_code 1 when that key is
 * empty. Otherwise it hands the call to the generic HTTP handler with the key as a bearer token,
 * building the URL from the configured BaseUrl plus a path constant. Exceptions caught here are
 * logged and turned into a failure with status_code -1. Whatever the handler returns is passed
 * back unchanged, including a null it gives after swallowing a failure.
 */
using BPMSGateway.Application.Constants;
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.DTOs.Service;
using BPMSGateway.Application.Exceptions;
using BPMSGateway.Application.Helpers;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace BPMSGateway.Infrastructure.Shared.Services
{
    public class BillService : IBillService
    {
        private readonly IGenericHttpClientHandlerService _genericHttpClientHandlerService;
        private readonly ILogger<BillService> _logger;
        private readonly BPMSConfig _settings;
        private readonly IAuthService _authService;

        public BillService(IAuthService authService,
            IGenericHttpClientHandlerService genericHttpClientHandlerService,
           ILogger<BillService> logger,
            IOptions<BPMSConfig> settings)
        {
            _authService = authService;
            _genericHttpClientHandlerService = genericHttpClientHandlerService;
            _logger = logger;
            _settings = settings.Value;
        }

        public async Task<BaseResponse<CreateBillResponse>> CreateBillAsync(CreateBillRequest request)
        {            
            // The key is requested again on every call, which adds one round trip per operation.
            // Because this await sits outside the try, the catch below covers only the checks and
            // the forwarded call.
            var authToken = await _authService.GetApiKey();

            try
            {
                // An empty phone or email is filled with a fixed value, and the caller's request
                // object is changed in place. This runs before the key check, so the request is
                // altered even when no call is made.
                if (string.IsNullOrEmpty(request.customer_phone))
                {
                    request.customer_phone = "11111111111";
                }
                if (string.IsNullOrEmpty(request.customer_email)) 
                {
                    request.customer_email = "customer@mail.example"; 
                }
                // An empty key means GetApiKey failed. Status_code 1 marks that case, unlike the
                // -1 used for caught exceptions.
                if (string.IsNullOrEmpty(authToken)) 
                {
                    return new BaseResponse<CreateBillResponse>
                    {
                        data = null,
                        message = "Error occured while processing your request, service handshake failed",
                        status = false,
                        status_code = 1,
                    }; 
                }
                // The handler retries connection failures, then parses the reply body whatever its
                // HTTP status.
                return await _genericHttpClientHandlerService.PostAsync<CreateBillRequest, BaseResponse<CreateBillResponse>>($"{_settings.BaseUrl}{AppConstants.CreateBillingUrl}", request, authToken);
            }
            catch (Exception e)
            {
                // A null request lands here through the field access above. Its
                // NullReferenceException has no inner exception, so the generic message is
                // returned.
                _logger.LogError(e.Message);
                return new BaseResponse<CreateBillResponse>
                {
                    data = null,
                    message = e.InnerException == null? "Error occured while processing your request" : e.InnerException.Message,
                    status = false,
                    status_code = -1,
                };
            }

        }

        /// <summary>
        /// Uses the same key check and forwarding as CreateBillAsync but without the contact
        /// defaults, so the request is posted exactly as given.
        /// </summary>
        public async Task<BaseResponse<CreateServiceResponse>> CreateServiceRequest(CreateServiceRequest request)
        {
            var authToken = await _authService.GetApiKey();

            try
            {
                if (string.IsNullOrEmpty(authToken))
                {
                    return new BaseResponse<CreateServiceResponse>
                    {
                        data = null,
                        message = "Error occured while processing your request, service handshake failed",
                        status = false,
                        status_code = 1,
                    };
                }
                return await _genericHttpClientHandlerService.PostAsync<CreateServiceRequest, BaseResponse<CreateServiceResponse>>($"{_settings.BaseUrl}{AppConstants.CreateServiceUrl}", request, authToken);
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message);
                return new BaseResponse<CreateServiceResponse>
                {
                    data = null,
                    message = e.InnerException == null ? "Error occured while processing your request" : e.InnerException.Message,
                    status = false,
                    status_code = -1,
                };
            }
        }

        public async Task<BaseResponse<GetBillResponse>> GetBill(string requestId)
        {
            var authToken = await _authService.GetApiKey();

            try
            {
                if (string.IsNullOrEmpty(authToken))
                {
                    return new BaseResponse<GetBillResponse>
                    {
                        data = null,
                        message = "Error occured while processing your request, service handshake failed",
                        status = false,
                        status_code = 1,
                    };
                }
                // requestId is appended straight after the path constant, with no separator or
                // encoding added here, so it becomes part of the path exactly as passed.
                return await _genericHttpClientHandlerService.GetAsync<BaseResponse<GetBillResponse>>($"{_settings.BaseUrl}{AppConstants.GetBillingUrl}" + requestId, authToken);
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message);
                return new BaseResponse<GetBillResponse>
                {
                    data = null,
                    message = e.InnerException == null ? "Error occured while processing your request" : e.InnerException.Message,
                    status = false,
                    status_code = -1,
                };
            }
        }

        public async Task<BaseResponse<GetServiceResponse>> GetServices()
        {
            var authToken = await _authService.GetApiKey();

            try
            {
                if (string.IsNullOrEmpty(authToken))
                {
                    return new BaseResponse<GetServiceResponse>
                    {
                        data = null,
                        message = "Error occured while processing your request, service handshake failed",
                        status = false,
                        status_code = 1,
                    };
                }
                // The handler does not retry GET calls, unlike the posts. A 401, 403 or 404 body
                // is still parsed into the response, while any other failure code yields null.
                return await _genericHttpClientHandlerService.GetAsync<BaseResponse<GetServiceResponse>>($"{_settings.BaseUrl}{AppConstants.GetServicesUrl}", authToken);
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message);
                return new BaseResponse<GetServiceResponse>
                {
                    data = null,
                    message = e.InnerException == null ? "Error occured while processing your request" : e.InnerException.Message,
                    status = false,
                    status_code = -1,
                };
            }
        }

        /// <summary>
        /// Posts an UpdateServiceRequest but reads the reply as CreateServiceResponse, the same
        /// shape that CreateServiceRequest returns.
        /// </summary>
        public async Task<BaseResponse<CreateServiceResponse>> UpdateService(UpdateServiceRequest request)
        {
            var authToken = await _authService.GetApiKey();

            try
            {
                if (string.IsNullOrEmpty(authToken))
                {
                    return new BaseResponse<CreateServiceResponse>
                    {
                        data = null,
                        message = "Error occured while processing your request, service handshake failed",
                        status = false,
                        status_code = 1,
                    };
                }
                return await _genericHttpClientHandlerService.PostAsync<UpdateServiceRequest, BaseResponse<CreateServiceResponse>>($"{_settings.BaseUrl}{AppConstants.UpdateServiceUrl}", request, authToken);
            }
            catch (Exception e)
            {
                // The logger receives only the exception message; the stack trace and inner
                // exception are not passed to it.
                _logger.LogError(e.Message);

                return new BaseResponse<CreateServiceResponse>
                {
                    data = null,
                    message = e.InnerException == null ? "Error occured while processing your request" : e.InnerException.Message,
                    status = false,
                    status_code = -1,
                };
            }
        }

        /// <summary>
        /// The reply's data is a plain string, and both failure responses built here leave it null.
        /// </summary>
        public async Task<BaseResponse<string>> WithdrawBill(WithdrawBillRequest request)
        {
            var authToken = await _authService.GetApiKey();

            try
            {
                if (string.IsNullOrEmpty(authToken))
                {
                    return new BaseResponse<string>
                    {
                        data = null,
                        message = "Error occured while processing your request, service handshake failed",
                        status = false,
                        status_code = 1,
                    };
                }
                return await _genericHttpClientHandlerService.PostAsync<WithdrawBillRequest, BaseResponse<string>>($"{_settings.BaseUrl}{AppConstants.WithdrawBillUrl}", request, authToken);
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message);

                return new BaseResponse<string>
                {
                    data = null,
                    message = e.InnerException == null ? "Error occured while processing your request" : e.InnerException.Message,
                    status = false,
                    status_code = -1,
                };
            }
        }
    }
}
