/*
 * Obtains an API key from the BPMS API by posting the configured username, password and new-key
 * flag, and returns that key as a string. Every failure collapses into an empty string: a null
 * reply, a false status, or an exception. The bill, department and ministry services check for
 * that empty string before making their own calls.
 */
using BPMSGateway.Application.Constants;
using BPMSGateway.Application.DTOs.Account;
using BPMSGateway.Application.Helpers;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;

namespace BPMSGateway.Infrastructure.Shared.Services
{
    public class AuthService : IAuthService
    {
        private readonly IGenericHttpClientHandlerService _genericHttpClientHandlerService;
        private readonly BPMSConfig _settings;
        public AuthService(IGenericHttpClientHandlerService genericHttpClientHandlerService, IOptions<BPMSConfig> settings)
        {
            _genericHttpClientHandlerService = genericHttpClientHandlerService;
            _settings = settings.Value;

        }
        public async Task<string> GetApiKey()
        {
            var request = new LoginRequest
            {
                username = _settings.UserName,
                password = _settings.Password,
                generate_new_key = _settings.GenerateNewKey
            };
            try
            {
                // The handler returns null when the post or its parsing fails, which falls through
                // to the empty string below.
                var response = await _genericHttpClientHandlerService.PostAsync<LoginRequest, BaseResponse<LoginResponse>>($"{_settings.BaseUrl}{AppConstants.GetApiKeyUrl}", request);
                if (response != null)
                {
                    if (response.status == false)
                    {
                        return "";
                    }

                    // If status is true but data is missing, this line throws, and the catch turns
                    // that into an empty string as well.
                    return response.data.api_key;
                }
               
                return "";
            }
            catch (Exception ex)
            {
                return "";
            }
        }
    }
}
