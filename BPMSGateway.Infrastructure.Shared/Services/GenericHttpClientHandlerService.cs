/*
 * Performs JSON HTTP calls for the gateway services. Each method builds a new HttpClient with a
 * JSON Accept header and an optional bearer token, sends one request, and deserializes the reply
 * body with Newtonsoft.Json. The post and put methods wrap the send in a Polly policy that retries
 * connection failures, while GET and DELETE send only once. Apart from DeleteAsync, every method
 * catches all exceptions and returns default, so callers see null for reference types instead of
 * an error.
 */
using BPMSGateway.Application.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Polly;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace BPMSGateway.Infrastructure.Shared.Services
{
    public class GenericHttpClientHandlerService : IGenericHttpClientHandlerService
    {
        /// <summary>
        /// Success bodies and 401, 403 and 404 bodies are all deserialized into T, so an error
        /// payload with a matching shape reaches the caller as a normal object. Any other status
        /// returns default.
        /// </summary>
        public async Task<T> GetAsync<T>(string uri, string authToken)
        {
            try
            {
                using var httpClient = CreateHttpClient(authToken);

                string jsonResult = string.Empty;

                using var response = await httpClient.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);
                    return JsonConvert.DeserializeObject<T>(jsonResult);
                }
                else
                {
                    if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.NotFound)
                    {
                        jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);
                        return JsonConvert.DeserializeObject<T>(jsonResult);
                    }

                    return default;
                }


            }
            catch (Exception ex)
            {
                return default;
            }
        }
        /// <summary>
        /// The reply is deserialized into the same type T as the payload, for every status code and
        /// not only for success.
        /// </summary>
        public async Task<T> PostAsync<T>(string uri, T data, string authToken = "")
        {
            try
            {
                using var httpClient = CreateHttpClient(authToken);

                var content = new StringContent(JsonConvert.SerializeObject(data));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                string jsonResult = string.Empty;

                // Retries on HttpRequestException up to 5 times, waiting 2^attempt seconds: 2, 4, 8,
                // 16 and 32 s, which is 62 s at most before giving up.
                var retryPolicy = Policy
                .Handle<HttpRequestException>(ex =>
                {
                    // Accepts every HttpRequestException. A timeout surfaces as
                    // TaskCanceledException, which this filter does not match, so it is not
                    // retried and goes straight to the catch.
                    return true;
                })
                .WaitAndRetryAsync(5, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));

                // The same content object is sent on each attempt. If the fifth retry also fails,
                // the exception propagates to the catch and default is returned.
                using var response = await retryPolicy.ExecuteAsync(async () => await httpClient.PostAsync(uri, content));

                if (response.IsSuccessStatusCode)
                {
                    jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);
                    return JsonConvert.DeserializeObject<T>(jsonResult);
                }
                else
                {
                    jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);
                    return JsonConvert.DeserializeObject<T>(jsonResult);
                }
            }
            catch (Exception ex)
            {
                return default;
            }
        }

        /// <summary>
        /// Uses the same retry and parsing as the single-type post, but reads the reply as TR. This
        /// is how the gateway services get BaseResponse wrappers back from their request DTOs.
        /// </summary>
        public async Task<TR> PostAsync<T, TR>(string uri, T data, string authToken = "")
        {
            try
            {
                using var httpClient = CreateHttpClient(authToken);

                var content = new StringContent(JsonConvert.SerializeObject(data));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                string jsonResult = string.Empty;

                var retryPolicy = Policy
                .Handle<HttpRequestException>(ex =>
                {
                    return true;
                })
                .WaitAndRetryAsync(5, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));

                using var response = await retryPolicy.ExecuteAsync(async () => await httpClient.PostAsync(uri, content));

                // The body is read before the status check, and both branches parse it the same
                // way. A non-success reply therefore becomes a TR when it is valid JSON, while a
                // non-JSON body throws during parsing and yields default.
                jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);

                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<TR>(jsonResult);
                }
                else
                {
                    return JsonConvert.DeserializeObject<TR>(jsonResult);
                }
            }
            catch (Exception )
            {
                return default;
            }
        }

        /// <summary>
        /// Unlike the posts, a non-success status returns default without reading the body.
        /// </summary>
        public async Task<T> PutAsync<T>(string uri, T data, string authToken = "")
        {
            try
            {
                using var httpClient = CreateHttpClient(authToken);
                var content = new StringContent(JsonConvert.SerializeObject(data));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                string jsonResult = string.Empty;

                var retryPolicy = Policy
               .Handle<HttpRequestException>(ex =>
               {
                   return true;
               })
               .WaitAndRetryAsync(5, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));

                using var response = await retryPolicy.ExecuteAsync(async () => await httpClient.PutAsync(uri, content));

                if (response.IsSuccessStatusCode)
                {
                    jsonResult = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);
                    return JsonConvert.DeserializeObject<T>(jsonResult);
                }
                else
                {
                    return default;
                }
            }
            catch (Exception )
            {
                return default;
            }
        }

        /// <summary>
        /// There is no try here, so failures propagate to the caller, and the response status is
        /// neither checked nor returned.
        /// </summary>
        public async Task DeleteAsync(string uri, string authToken = "")
        {
            using var httpClient = CreateHttpClient(authToken);
            using var response = await httpClient.DeleteAsync(uri);
        }

        /// <summary>
        /// The caller owns and disposes the returned client. With an empty token no Authorization
        /// header is set, which is how the API key request goes out without a bearer token.
        /// </summary>
        private HttpClient CreateHttpClient(string authToken = "")
        {
            var httpClient = new HttpClient();

            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            if (!string.IsNullOrEmpty(authToken))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
            }

            return httpClient;
        }
    }
}
