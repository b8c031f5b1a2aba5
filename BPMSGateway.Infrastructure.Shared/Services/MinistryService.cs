/*
 * Lists ministries from the BPMS API using the same key-then-call flow as the department and bill
 * services. An empty API key yields a status_code 1 failure, and a caught exception yields a
 * status_code -1 failure. Otherwise the handler's parsed reply is returned.
 */
using BPMSGateway.Application.Constants;
using BPMSGateway.Application.DTOs.Ministry;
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
    public class MinistryService : IMinistryService
    {
        private readonly IGenericHttpClientHandlerService _genericHttpClientHandlerService;
        private readonly ILogger<MinistryService> _logger;
        private readonly BPMSConfig _settings;
        private readonly IAuthService _authService;

        public MinistryService(IAuthService authService,
            IGenericHttpClientHandlerService genericHttpClientHandlerService,
           ILogger<MinistryService> logger,
            IOptions<BPMSConfig> settings)
        {
            _authService = authService;
            _genericHttpClientHandlerService = genericHttpClientHandlerService;
            _logger = logger;
            _settings = settings.Value;
        }
        public async Task<BaseResponse<List<GetMinistryResponse>>> GetAllMinistries()
        {
            // The key is fetched on every call, before the try, so listing ministries makes at
            // least two remote requests when the key exchange succeeds.
            var authToken = await _authService.GetApiKey();

            try
            {
                if (string.IsNullOrEmpty(authToken))
                {
                    return new BaseResponse<List<GetMinistryResponse>>
                    {
                        data = null,
                        message = "Error occured while processing your request, service handshake failed",
                        status = false,
                        status_code = 1,
                    };
                }
                // The GET is sent once without retry. A 401, 403 or 404 body is parsed like a
                // success, any other error status gives null, and that null is returned here
                // unchanged.
                return await _genericHttpClientHandlerService.GetAsync<BaseResponse<List<GetMinistryResponse>>>($"{_settings.BaseUrl}{AppConstants.GetMinistryUrl}",authToken);
            }
            catch (Exception ex)
            {
                // Only the message is logged; the stack trace is not passed to the logger.
                _logger.LogError(ex.Message);

                return new BaseResponse<List<GetMinistryResponse>>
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
