using System.Threading.Tasks;

namespace BPMSGateway.Application.Interfaces
{
    /// <summary>
    /// Logs in to the remote billing system. An empty key means the login failed.
    /// </summary>
    public interface IAuthService
    {
        Task<string> GetApiKey();
    }
}
