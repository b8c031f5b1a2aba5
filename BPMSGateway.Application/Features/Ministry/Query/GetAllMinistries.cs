/*
 * MediatR query with no parameters and its handler, which return all ministries from the ministry
 * service ordered by id. Failures come back as a response with null data, status false and
 * status_code -1.
 */
using BPMSGateway.Application.DTOs.Ministry;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Features.Ministry.Query
{
    public class GetAllMinistriesQuery : IRequest<BaseResponse<List<GetMinistryResponse>>>
    {
    }

    public class GetAllMinistriesQueryHandler : IRequestHandler<GetAllMinistriesQuery, BaseResponse<List<GetMinistryResponse>>>
    {
        private readonly IMinistryService _ministryService;

        public GetAllMinistriesQueryHandler(IMinistryService ministryService)
        {
            _ministryService = ministryService;
        }

        public async Task<BaseResponse<List<GetMinistryResponse>>> Handle(GetAllMinistriesQuery request, CancellationToken cancellationToken)
        {
            try
            {
                var response = await _ministryService.GetAllMinistries();
                // Sorting overwrites data on the returned response. If the response or its data is
                // null, the exception thrown here is caught below and reported with the generic
                // message, since it has no inner exception.
                response.data = response.data.OrderBy(x => x.id).ToList();
                return response;
            }
            catch (Exception exception)
            {
                return new BaseResponse<List<GetMinistryResponse>>
                {
                    data = null,
                    message = (exception.InnerException == null) ? "Error occured while processing your request" : exception.InnerException.Message,
                    status = false,
                    status_code = -1
                };
            }
        }
    }
}
