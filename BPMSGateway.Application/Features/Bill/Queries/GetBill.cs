/*
 * MediatR query and handler that fetch a bill by request id from the bill service and return its
 * response as is.
 */
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Features.Bill.Queries
{
    public class GetBillByRequestIdQuery : IRequest<BaseResponse<GetBillResponse>>
    {
        public string RequestId { get; set; }
    }

    public class GetBillByRequestIdQueryHandler : IRequestHandler<GetBillByRequestIdQuery, BaseResponse<GetBillResponse>>
    {
        private readonly IBillService _billService;

        public GetBillByRequestIdQueryHandler(IBillService billService)
        {
            _billService = billService;
        }

        public async Task<BaseResponse<GetBillResponse>> Handle(GetBillByRequestIdQuery request, CancellationToken cancellationToken)
        {
           // No try/catch wraps this call, so an exception from the bill service reaches the
           // caller instead of becoming a failed BaseResponse.
           return  await _billService.GetBill(request.RequestId);
        }
    }
}
