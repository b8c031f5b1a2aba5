/*
 * Declares generic GET, POST, PUT and DELETE calls that decode each answer into a type the caller
 * chooses.
 */
using System.Threading.Tasks;

namespace BPMSGateway.Application.Interfaces
{
    /// <summary>
    /// JSON over HTTP, with an optional bearer token.
    /// </summary>
    public interface IGenericHttpClientHandlerService
    {
        Task<T> GetAsync<T>(string uri, string authToken);
        Task<T> PostAsync<T>(string uri, T data, string authToken = "");
        /// <summary>
        /// Unlike the one-type overload, the body type T and the decoded answer type TR may differ.
        /// </summary>
        Task<TR> PostAsync<T, TR>(string uri, T data, string authToken = "");
        Task<T> PutAsync<T>(string uri, T data, string authToken = "");
        Task DeleteAsync(string uri, string authToken = "");
    }
}
