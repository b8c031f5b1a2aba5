/*
 * MediatR query with no parameters and its handler, which return the bill service's services and
 * paging metadata unchanged.
 */
using BPMSGateway.Application.DTOs.Service;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Features.Services.Queries
{
    public class GetServicesQuery : IRequest<BaseResponse<GetServiceResponse>>
    {
    }

    public class GetServicesQueryHandler : IRequestHandler<GetServicesQuery, BaseResponse<GetServiceResponse>>
    {
        private readonly IBillService _billService;

        public GetServicesQueryHandler(IBillService billService)
        {
            _billService = billService;
        }

        public async Task<BaseResponse<GetServiceResponse>> Handle(GetServicesQuery request, CancellationToken cancellationToken)
        {
            // The query sends no page number or size, and no try/catch wraps the call, so an
            // exception from the bill service reaches the caller.
            return await _billService.GetServices();
        }
    }
}
