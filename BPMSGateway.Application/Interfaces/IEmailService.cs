/*
 * Sends one email described by an EmailRequest; the task carries no result.
 */
using BPMSGateway.Application.DTOs.Email;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Interfaces
{
    public interface IEmailService
    {
        Task SendAsync(EmailRequest request);
    }
}
