/*
 * Creates and lists departments through the BPMS API, following the same sequence as the bill
 * service. It fetches an API key and returns a status_code 1 failure if the key is empty;
 * otherwise it forwards the call with the key as a bearer token. Caught exceptions are logged and
 * mapped to a status_code -1 failure, whose message is the inner exception's text when one exists.
 * Each operation costs two remote calls, one for the key and one for the work.
 */
using BPMSGateway.Application.Constants;
using BPMSGateway.Application.DTOs.Department;
using BPMSGateway.Application.Helpers;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BPMSGateway.Infrastructure.Shared.Services
{
    public class DepartmentService : IDepartmentService
    {
        private readonly IGenericHttpClientHandlerService _genericHttpClientHandlerService;
        private readonly ILogger<DepartmentService> _logger;
        private readonly BPMSConfig _settings;
        private readonly IAuthService _authService;

        public DepartmentService(IAuthService authService,
            IGenericHttpClientHandlerService genericHttpClientHandlerService,
           ILogger<DepartmentService> logger,
            IOptions<BPMSConfig> settings)
        {
            _authService = authService;
            _genericHttpClientHandlerService = genericHttpClientHandlerService;
            _logger = logger;
            _settings = settings.Value;
        }
        public async Task<BaseResponse<CreateDepartmentResponse>> CreateDepartment(CreateDepartmentRequest request)
        {
            // A new key is fetched on every call, and the fetch sits outside the try. GetApiKey
            // itself returns an empty string rather than throwing when the remote call fails.
            var authToken = await _authService.GetApiKey();
            try
            {
                // Status_code 1 here marks a failed key exchange, meaning no department call was
                // attempted.
                if (string.IsNullOrEmpty(authToken))
                {
                    return new BaseResponse<CreateDepartmentResponse>
                    {
                        data = null,
                        message = "Error occured while processing your request, service handshake failed",
                        status = false,
                        status_code = 1,
                    };
                }
                // The retrying post parses the reply body whatever the HTTP status. If the handler
                // swallows an error and returns null, that null is returned as is.
                return await _genericHttpClientHandlerService.PostAsync<CreateDepartmentRequest, BaseResponse<CreateDepartmentResponse>>($"{_settings.BaseUrl}{AppConstants.CreateDepartmentUrl}", request, authToken);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
                return new BaseResponse<CreateDepartmentResponse>
                {
                    data = null,
                    message = ex.InnerException == null ? "Error occured while processing your request" : ex.InnerException.Message,
                    status = false,
                    status_code = -1,
                };
            }
        }

        /// <summary>
        /// Returns the whole list in one GET, with no paging or filtering. Data stays null on
        /// either failure path.
        /// </summary>
        public async Task<BaseResponse<List<GetDepartmentResponse>>> GetDepartments()
        {
            var authToken = await _authService.GetApiKey();
            try
            {
                if (string.IsNullOrEmpty(authToken))
                {
                    return new BaseResponse<List<GetDepartmentResponse>>
                    {
                        data = null,
                        message = "Error occured while processing your request, service handshake failed",
                        status = false,
                        status_code = 1,
                    };
                }
                // A 401, 403 or 404 body is parsed like a success, other error codes give null,
                // and the GET is not retried.
                return await _genericHttpClientHandlerService.GetAsync<BaseResponse<List<GetDepartmentResponse>>>($"{_settings.BaseUrl}{AppConstants.GetDepartmentUrl}", authToken);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
                return new BaseResponse<List<GetDepartmentResponse>>
                {
                    data = null,
                    message = ex.InnerException == null ? "Error occured while processing your request" : ex.InnerException.Message,
                    status = false,
                    status_code = -1,
                };
            }
        }
    }
}
