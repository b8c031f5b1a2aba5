using AutoMapper;
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.DTOs.Service;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Features.Services.Commands.CreateService
{
    /// <summary>
    /// Describes a service to create under a department. It is mapped onto CreateServiceRequest
    /// before being sent.
    /// </summary>
    public class CreateServiceCommand : IRequest<BaseResponse<CreateServiceResponse>>
    {
        /// <summary>
        /// This should be the main revenue code associated with 
        /// the first of the revenues under this service
        /// </summary>
        public string name { get; set; }

        public string description { get; set; }

        /// <summary>
        /// this is the minimum amount a customer can pay if partial payment is allowed
        /// if partial payment is not allowed this should be the total amount
        /// </summary>
        public int minimum_amount_payable { get; set; }

        /// <summary>
        /// This is a flag to indicate that a customer can make an initial payment as small as the minimum allowed and complete payment at different intervals
        /// </summary>
        public bool allow_part_payment { get; set; }

        /// <summary>
        /// No check is done here that the department exists. The backend decides.
        /// </summary>
        public int department_id { get; set; }

        /// <summary>
        /// The demand notice cuold contain more than one record
        /// For more details on revenue code visit 
        /// https://portal.bpms.gov.ng/documents/custom/9076406/Revenue%20Heads.pdf
        /// </summary>
        public List<DemandNotice> demand_notices { get; set; }
    }

    public class CreateServiceCommandHandler : IRequestHandler<CreateServiceCommand, BaseResponse<CreateServiceResponse>>
    {
        private readonly IBillService _billService;
        private readonly IMapper _mapper;

        public CreateServiceCommandHandler(IBillService billService, IMapper mapper)
        {
            _billService = billService;
            _mapper = mapper;
        }

        /// <summary>
        /// Mapping happens outside the try block, so a mapping failure propagates. Only a failure
        /// in the backend call becomes an error response.
        /// </summary>
        public async Task<BaseResponse<CreateServiceResponse>> Handle(CreateServiceCommand request, CancellationToken cancellationToken)
        {
            var data = _mapper.Map<CreateServiceRequest>(request);
            try
            {
                return await _billService.CreateServiceRequest(data);
            }
            catch (Exception exception)
            {
                // The caller sees only the inner exception's message. An exception with no inner
                // exception gets the generic text, and its own message is not returned.
                return new BaseResponse<CreateServiceResponse>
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
