/*
 * Declares the bill and service calls, each answering in a BaseResponse envelope. GetBill finds a
 * bill by the request_id it was created with, while WithdrawBill names the bill by its
 * payment_code.
 */
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.DTOs.Service;
using BPMSGateway.Application.Wrappers;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Interfaces
{
    /// <summary>
    /// The bill and service operations of the remote billing system.
    /// </summary>
    public interface IBillService
    {
        Task<BaseResponse<CreateBillResponse>> CreateBillAsync(CreateBillRequest request);
        Task<BaseResponse<CreateServiceResponse>> CreateServiceRequest(CreateServiceRequest request);
        Task<BaseResponse<GetBillResponse>> GetBill(string requestId);
        Task<BaseResponse<GetServiceResponse>> GetServices();
        /// <summary>
        /// An update answers with the same CreateServiceResponse shape as a creation.
        /// </summary>
        Task<BaseResponse<CreateServiceResponse>> UpdateService(UpdateServiceRequest request);
        Task<BaseResponse<string>> WithdrawBill(WithdrawBillRequest request);
    }
}
