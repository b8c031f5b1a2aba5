/*
 * Creates a department or lists every department in the remote billing system, with each result
 * wrapped in a BaseResponse.
 */
using BPMSGateway.Application.DTOs.Department;
using BPMSGateway.Application.Wrappers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Interfaces
{
    public interface IDepartmentService
    {
        Task<BaseResponse<CreateDepartmentResponse>> CreateDepartment(CreateDepartmentRequest request);
        Task<BaseResponse<List<GetDepartmentResponse>>> GetDepartments();
    }
}
