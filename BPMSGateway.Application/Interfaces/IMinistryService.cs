/*
 * Lists every ministry of the remote billing system, in a BaseResponse that wraps a list of ids
 * and names.
 */
using BPMSGateway.Application.DTOs.Ministry;
using BPMSGateway.Application.Wrappers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Interfaces
{
    public interface IMinistryService
    {
        Task<BaseResponse<List<GetMinistryResponse>>> GetAllMinistries();
    }
}
